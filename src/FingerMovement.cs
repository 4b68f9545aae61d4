/*
 * Moves a pointer object to the touch or mouse position and feeds size values to its material.
 * Those values are enlarged during the tutorial and ease back to normal afterwards. MoveFinger,
 * the public entry point, reads input and shows or hides fingerObject; Update only refreshes the
 * material.
 */
using UnityEngine;

public class FingerMovement : MonoBehaviour
{
    private Vector2 pos;
    
    public GameObject fingerObject;
    private SpriteRenderer visuals;
    public Color innerCircleColour;

    
    public float radius = 0.3f;
    public float width = 0.1f;
    public float tutorialRadius = 0.4f;
    public float tutorialWidth = 0.15f;
    public float innerCircleRadius = 0.2f;

    public float sizeChangeDuration = 0.5f;
    private float curSizeLerp;

    private Vector3 startPos;

    void Start()
    {
        pos = this.transform.position;
        startPos = pos;

        visuals = fingerObject.GetComponentInChildren<SpriteRenderer>();
    }


    void Update()
    {
        HandleVisuals();
    }

    public void MoveFinger(bool enabled)
    {
        if (Input.touchCount == 1) 
        {
            // Only exactly one touch counts; with several touches and no held mouse button, pos
            // keeps its last value. Storing into the Vector2 drops z, so the transform ends up at
            // z = 0.
            pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
        } else if (Input.GetMouseButton(0))
        {
            pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        
        this.transform.position = pos;
        if (fingerObject.activeSelf != enabled)
        {
            fingerObject.SetActive(enabled);
        }
    }

    private void HandleVisuals()
    {
        // curSizeLerp runs down from 1 to 0 over sizeChangeDuration, and the tutorial pins it at
        // 1. After the tutorial ends, the radius shrinks from 0.4 toward 0.3 over 0.5 s.
        curSizeLerp -= Time.deltaTime / sizeChangeDuration;
        curSizeLerp = Mathf.Clamp01(curSizeLerp);
        if (GameManager.instance.inTutorial)
        {
            curSizeLerp = 1;
        }
        var curSizeT = EasingFunctions.EaseInOutCubic(curSizeLerp);
        var radius = Mathf.Lerp(this.radius, tutorialRadius, curSizeT);
        var width = Mathf.Lerp(this.width, tutorialWidth, curSizeT);
        var innerCircleRadius = Mathf.Lerp(0f, this.innerCircleRadius, curSizeT);
        // The fourth component is CompletionAmount times 360 during the tutorial and a fixed 400
        // otherwise. Reading .material gives this renderer its own material instance.
        visuals.material.SetVector("_SizeData", new Vector4(radius, width, innerCircleRadius, GameManager.instance.inTutorial ? Tutorial.instance.CompletionAmount * 360 : 400));
        visuals.material.SetVector("_InnerColour", innerCircleColour);
    }

    public void Reset()
    {
        // Only pos is reset; the transform moves back on the next MoveFinger call.
        pos = startPos;
    }
}
