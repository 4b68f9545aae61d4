using UnityEngine;
using TMPro;

/// <summary>
/// This handles the tutorial logic.
/// </summary>
public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// This is a singleton. There's only ever supposed to be one tutorial in the level.
    /// </summary>
    public static Tutorial instance;

    public FingerMovement finger;
    public Juice juice;

    public TextMeshProUGUI instructionText;
    private float textColourLerp;
    private float textAlpha;
    private Color textColour;


    public float holdDuration = 2;
    public float textColourChangeSpeed = 1f;
    public float textAlphaChangeSpeed = 1f;
    public Color textBadColour = Color.red;

    /// <summary>
    /// The completion amount of the tutorial. 0 is not complete, 1 is complete.
    /// </summary>
    public float CompletionAmount { get; protected set; }

    private bool failed;

    void Awake()
    {
        // Singleton
        if (instance != null && instance != this)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Show tutorial if they haven't seen it.
        var show = GameData.showTutorial;
        // When the tutorial is not shown, a CompletionAmount of 1 marks it done.
        GameManager.instance.inTutorial = show;
        CompletionAmount = show ? 0 : 1;

        textColour = instructionText.color;
    }

    // Update is called once per frame
    void Update()
    {
        // Handle the fade effect
        HandleTextColour();

        // Tutorial logic runs only after the drop has started and while the tutorial is still
        // active.
        if (!GameManager.instance.inTutorial || !TouchDetect.instance.gameStarted)
        {
            // Only update logic if in tutorial and have started teh game
            return;
        }

        
        if (TouchDetect.instance.IsTouching)
        {
            // Add amount
            CompletionAmount += Time.deltaTime / holdDuration;

            if (CompletionAmount >= 1)
            {
                // Done
                GameManager.instance.inTutorial = false;
                CompletionAmount = 1;
                GameData.showTutorial = false;
            }
        }
        else if (TouchDetect.instance.gameStarted)
        {
            // Tutorial failed, so reset.
            ResetTutorial();
        }      
    }

    /// <summary>
    /// Call this function when the player dies (well, as they're dying) 
    /// to see if tutorial needs resetting.
    /// </summary>
    /// <returns>True if the tutorial didn't fail, false if the tutorial dealt with the death</returns>
    public bool PlayerDied()
    {
        if (GameManager.instance.inTutorial)
        {
            // Progress of 0.001 or below counts as not started, so no reset happens. The death is
            // still reported as handled.
            if (CompletionAmount > 0.001f)
            {
                ResetTutorial();
            }
            // During tutorial, don't do any default death logic, since tutorial handles that.
            return true;
        }
        else if (GameManager.instance.newScore == 0)
        {
            GameManager.instance.RespawnItem();
            TouchDetect.instance.Reset();
            finger.Reset();
            juice.WhiteFlash();
            return true;
        }
        return false;
    }

    private void HandleTextColour()
    {
        // Calculate "0 or 1" effects.
        var targetColourLerpState = failed ? 1 : 0;
        var targetAlpha = GameManager.instance.inTutorial ? 1 : 0;

        // Make lerps go towards the state.
        textColourLerp += Time.deltaTime * textColourChangeSpeed * (textColourLerp < targetColourLerpState ? 3 : -1);
        textAlpha += Time.deltaTime * textAlphaChangeSpeed * (textAlpha < targetAlpha ? 1 : -1);
        // Checked before clamping, so failed clears on the frame the value reaches 1, which starts
        // the fade back.
        if (textColourLerp >= 1)
        {
            failed = false;
        }

        // Clamp alpha, and set alpha and calculate colour.
        textAlpha = Mathf.Clamp01(textAlpha);
        textColourLerp = Mathf.Clamp01(textColourLerp);
        var colour = Color.Lerp(textColour, textBadColour, EasingFunctions.EaseInOutCubic(textColourLerp));
        colour.a = textAlpha;

        // Update the instruction text to have the new colour and alpha.
        instructionText.color = colour;
    }

    /// <summary>
    /// Reset the tutorial.
    /// </summary>
    private void ResetTutorial()
    {
        // failed is set last, so the red tint starts on the next HandleTextColour.
        CompletionAmount = 0;
        GameManager.instance.RespawnItem();
        TouchDetect.instance.Reset();
        finger.Reset();
        juice.WhiteFlash();
        GameManager.instance.ResetScore();
        failed = true;
    }
}
