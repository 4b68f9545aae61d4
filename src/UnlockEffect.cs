/*
 * Plays an unlock animation on a UI overlay. Show(true) turns on the background and item display,
 * hides other objects and restarts the timer. Update then grows the ray material, shakes and spins
 * the item, and after 3.4 seconds calls Show(false), after which Update shrinks everything and
 * restores the hidden objects. SetItemSprite chooses which Spine graphic shows the item.
 * LateUpdate's canDisable flag stops a hide from landing in the same frame as a show.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class UnlockEffect : MonoBehaviour
{
    Image ren, backgroundRen;

    public GameObject background;
    public RectTransform unlockedItemDisplay;

    //Ref to skel graphic
    SkeletonGraphic skelGraph;
    public GameObject[] objectsToHide;

    public AnimationCurve spinCurve;

    /// <summary>
    /// Per-item display scale, indexed by the itemIndex that SetItemSprite stores, so it needs an
    /// entry for every index shown.
    /// </summary>
    public float[] scales;
    private float sizeMultiplier;
    private float rawSize;
    private float time;

    //Item chest affected shader properties:
    public Color topUnlockColour;
    public Color bottomUnlockColour;
    public Color topGoldenColour;
    public Color bottomGoldenColour;

    private Vector2 angles;

    //Display item during unlocking
    private bool show;
    private bool finished;
    private bool maxSize;
    private bool golden;

    /// <summary>
    /// Cleared by Show(true) and set again in LateUpdate, so Show(false) is ignored for the rest of
    /// the frame that showed the effect.
    /// </summary>
    private bool canDisable;

    private const float timeBeforeShake = 1f;
    private const float timeBeforeSpin = 1.2f;
    private const float shakeIntensity = 15f;
    private const float shakeSpeed = 30f;
    private const float shakeDuration = 0.8f;
    private const int numSpins = 3;
    private float shakeTimer;
    private int shakeType;//0 for shake, 1 for spin

    private int itemIndex;

    /// <summary>
    /// Passed to the ray material each frame as _SizeValues (multiplied by sizeMultiplier) and
    /// _AlphaValues.
    /// </summary>
    public Vector4 sizes = new Vector4(0.3f, 0.4f, 20f, 10f);
    public Vector4 alphas = new Vector4(0.3f, 0.3f, 0.4f, 0.2f);
    public int numEachRay = 4;
    public float bulgeSize = 0.1f;
    public float bulgeSpeed = 1f;
    public float growSpeed = 2f;
    public float shrinkSpeed = 4f;
    public float smallAngleSpeed = 40f;
    public float largeAngleSpeed = -20f;

    // Start is called before the first frame update
    void Start()
    {
        ren = GetComponent<Image>();
        backgroundRen = background.GetComponent<Image>();
        skelGraph = unlockedItemDisplay.GetComponent<SkeletonGraphic>();
    }

    public void Show(bool value, bool golden = false)
    {
        if (!value && !canDisable)
            return;

        // Show(false) only clears this flag; Update does the shrinking, and the hiding once
        // rawSize reaches zero.
        show = value;

        if (show)
        {
            canDisable = false;

            background.SetActive(value);

            if (objectsToHide != null)
            {
                foreach (GameObject obj in objectsToHide)
                {
                    if (obj)
                        obj.SetActive(!value);
                }
            }

            unlockedItemDisplay.gameObject.SetActive(show);
            this.golden = golden;

            // Resetting the timer restarts the shake-then-spin sequence and the 3.4-second
            // auto-hide for each show.
            shakeTimer = 0f;
            shakeType = 0;
        }
    }

    public void SetItemSprite(SkeletonDataAsset dataAsset, string skinName)
    {
        itemIndex = ScrollSnap.instance.displayItem;
        string sceneName = SceneController.GetSceneName();

        // Both multi-part children start hidden, so at most one is active after the branches
        // below.
        unlockedItemDisplay.GetChild(0).gameObject.SetActive(false);
        unlockedItemDisplay.GetChild(1).gameObject.SetActive(false);

        // Items 8 and 9 in ItemSelect_0, and 6 and 8 in ItemSelect_1, use a prebuilt child holding
        // several SkeletonGraphics, each given the skin, with the main graphic disabled. Every
        // other item loads dataAsset into the main graphic.
        if (itemIndex == 8 && sceneName == "ItemSelect_0")
        {
            skelGraph.enabled = false;
            unlockedItemDisplay.GetChild(0).gameObject.SetActive(true);
            for (int i = 0; i < unlockedItemDisplay.GetChild(0).childCount; i++)
            {
                unlockedItemDisplay.GetChild(0)
                    .GetChild(i).gameObject.GetComponent<SkeletonGraphic>().Skeleton.SetSkin(skinName);
            }
        }
        else if(itemIndex == 9 && sceneName == "ItemSelect_0")
        {
            skelGraph.enabled = false;
            unlockedItemDisplay.GetChild(1).gameObject.SetActive(true);

            for (int i = 0; i < unlockedItemDisplay.GetChild(1).childCount; i++)
            {
                unlockedItemDisplay.GetChild(1)
                    .GetChild(i).gameObject.GetComponent<SkeletonGraphic>().Skeleton.SetSkin(skinName);
            }
        }
        else if (itemIndex == 6  && sceneName == "ItemSelect_1")
        {
            skelGraph.enabled = false;
            unlockedItemDisplay.GetChild(0).gameObject.SetActive(true);
            for (int i = 0; i < unlockedItemDisplay.GetChild(0).childCount; i++)
            {
                unlockedItemDisplay.GetChild(0)
                    .GetChild(i).gameObject.GetComponent<SkeletonGraphic>().Skeleton.SetSkin(skinName);
            }
        }
        else if (itemIndex == 8 && sceneName == "ItemSelect_1")
        {
            skelGraph.enabled = false;
            unlockedItemDisplay.GetChild(1).gameObject.SetActive(true);

            for (int i = 0; i < unlockedItemDisplay.GetChild(1).childCount; i++)
            {
                unlockedItemDisplay.GetChild(1)
                    .GetChild(i).gameObject.GetComponent<SkeletonGraphic>().Skeleton.SetSkin(skinName);
            }
        }
        else
        {
            skelGraph.enabled = true;
            // The data asset is swapped and the graphic rebuilt before the animation is set, so
            // the rebuild keeps it; the skin is applied after the animation.
            skelGraph.skeletonDataAsset = dataAsset;
            skelGraph.Clear();
            skelGraph.Initialize(true);
            try
            {
                // If setting "Unlock" throws, the skeleton loops "Idle" instead.
                skelGraph.AnimationState.SetAnimation(0, "Unlock", true);
            }
            catch
            {
                skelGraph.AnimationState.SetAnimation(0, "Idle", true);
            }
            
            skelGraph.Skeleton.SetSkin(skinName);
        }
    }

    void Update()
    {
        if (show)
        {
            // At growSpeed 2, showing takes rawSize from 0 to 1 in 0.5 seconds. After that,
            // sizeMultiplier bulges as 1 plus sin(time) times bulgeSize, between 0.9 and 1.1 with
            // the defaults. rawSize follows it, so a shrink starts from the current bulge.
            finished = false;
            if (maxSize)
            {
                time += Time.deltaTime * bulgeSpeed;
                sizeMultiplier = 1f + Mathf.Sin(time) * bulgeSize;
                rawSize = sizeMultiplier;
            }
            else
            {
                time = 0;
                rawSize += Time.deltaTime * growSpeed;
                if (rawSize >= 1f)
                {
                    rawSize = 1f;
                    maxSize = true;
                }
                sizeMultiplier = EasingFunctions.EaseInQuad(rawSize);
            }
        }
        else
        {
            maxSize = false;
            // At shrinkSpeed 4, a full-size effect shrinks to zero in 0.25 seconds.
            rawSize -= Time.deltaTime * shrinkSpeed;
            if (rawSize <= 0f)
            {
                rawSize = 0f;
                // finished makes the hide and restore run once per shrink; showing resets it.
                if (!finished)
                {
                    background.SetActive(false);
                    unlockedItemDisplay.gameObject.SetActive(false);

                    if (objectsToHide != null)
                    {
                        foreach (GameObject obj in objectsToHide)
                        {
                            if (obj)
                                obj.SetActive(true);
                        }
                    }
                }
                finished = true;
            }
            sizeMultiplier = EasingFunctions.EaseInQuad(rawSize);
        }

        float itemScale = scales[itemIndex];
        // While growing or shrinking, the item scale eases over the upper half of rawSize: the
        // easing input is 0 below 0.5, 0.5 at 0.75 and 1 at 1. At full size the item bulges
        // opposite to the rays.
        if (!finished && !maxSize)
        {
            unlockedItemDisplay.localScale = new Vector3(itemScale, itemScale, itemScale) 
                * EasingFunctions.EaseOutQuad(Mathf.Clamp01(rawSize * 2 - 1));
        }
        else if(maxSize)
        {
            unlockedItemDisplay.localScale = new Vector3(itemScale, itemScale, itemScale)
                * (1 + Mathf.Sin(time) * bulgeSize * -1);
        }

        shakeTimer += Time.deltaTime;

        //Shake the item for certain time
        float t = Mathf.Max(shakeTimer - timeBeforeShake - ((shakeType == 0)? 0 : shakeDuration), 0);
        // The shake waits one second, then swings up to 15 degrees at speed 30, fading linearly to
        // rest over 0.8 seconds. The spin subtracts a further 0.8, so it starts at 1.8 seconds
        // just as shakeType switches. It then turns by spinCurve's value times three full turns
        // over 1.6 seconds, ending at 3.4 seconds when the effect hides.
        if (shakeType == 0)
        {
            unlockedItemDisplay.rotation = Quaternion.Euler(0, 0, Mathf.Sin(t * shakeSpeed) * (1 - Mathf.Clamp01(t / shakeDuration)) * shakeIntensity);
        }
        else
        {
            unlockedItemDisplay.rotation = Quaternion.Euler(0, 0, spinCurve.Evaluate(Mathf.Clamp01(t / 1.6f)) * -360 * numSpins);
        }

        if (shakeTimer > 3.4f)
        {
            Show(false);
        }
        else if (shakeTimer > 1.8f)
        {
            shakeType = 1;
        }
        

        // ClampAngle keeps both ray offsets within 0 to 360 degrees.
        angles.x = ClampAngle(angles.x + (Time.deltaTime * smallAngleSpeed));
        angles.y = ClampAngle(angles.y + (Time.deltaTime * largeAngleSpeed));

        ren.material.SetVector("_AlphaValues", alphas);
        ren.material.SetVector("_SizeValues", sizes * sizeMultiplier);
        ren.material.SetVector("_AngleOffsets", angles);
        ren.material.SetInt("_NumEachRay", numEachRay);

        // golden chooses between the two background colour pairs.
        backgroundRen.material.SetColor("_TopColour", (golden)? topGoldenColour : topUnlockColour);
        backgroundRen.material.SetColor("_BottomColour", (golden) ? bottomGoldenColour : bottomUnlockColour);
    }

    //Stupid solution to not being able to hide on the same frame we want to show
    private void LateUpdate()
    {
        // Runs after every Update of the frame, so any Show(false) made earlier in the frame,
        // after a Show(true), has already been ignored.
        canDisable = true;
    }

    /// <summary>
    /// Wraps by a single 360 step, which holds while one frame changes the angle by less than 360
    /// degrees.
    /// </summary>
    private float ClampAngle(float angle)
    {
        if (angle > 360)
        {
            angle -= 360;
        }
        else if (angle < 0)
        {
            angle += 360;
        }
        return angle;
    }
}
