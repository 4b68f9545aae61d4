using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Drives the feedback effects for the current item: a rising coin, rising praise text, the
/// game-over score count-up and a white screen flash. Each effect is started by a public call and
/// then advanced each frame in Update while its flag is set.
/// </summary>
public class Juice : MonoBehaviour
{
    public Languages languages;

    private GameObject item;

    public GameObject coinImage;
    public GameObject praiseMessage;
    private TextMeshProUGUI praiseMessageText;

    public GameObject praiseMessageKorean;
    private TextMeshProUGUI praiseMessageTextKorean;
    private GameObject shownPraiseMessage;  //The praise text object for the language, set by MovePraise

    public float lerpSpeed;     //How fast the coin rises
    public float floatHeightAmount; //How high the coin rises

    private bool lerpCoin;  //Used for the rising coin animation
    private bool lerpPraise;

    /// <summary>
    /// Both the coin and the praise animations use this. Each Move call overwrites it with the
    /// current item's position, and both lerps read it every frame.
    /// </summary>
    private Vector3 startPos;

    public GameObject gameOverPanelScore;
    private TextMeshProUGUI gameOverPanelScoreText;


    [Header("WhiteFlash")]
    public float flashTime = 0.2f;      // The time taken for a whole flash (user input -> peak opacity -> back to 0).
    public float flashFadeToOpacity = 0.7f;         //The peak opacity of the white flash
    private bool whiteFlashing;
    private float flashTimer;   //Used with flashDir to lerp the opacity of the flash
    private float flashDir = 1;    //Lerping up or down to the flashFadeToOpacity. 1 for going up, -1 for going down
    public SpriteRenderer whiteFlash; // Used for the flash effect, this is self explanitory

    // Start is called before the first frame update
    void Start()
    {
        praiseMessageText = praiseMessage.GetComponent<TextMeshProUGUI>();

        praiseMessageTextKorean = praiseMessageKorean.GetComponent<TextMeshProUGUI>();
            
        gameOverPanelScoreText = gameOverPanelScore.GetComponent<TextMeshProUGUI>();

        lerpCoin = false;
        lerpPraise = false;
    }

    // Update is called once per frame
    void Update()
    {
        item = GameManager.instance.currentObject; //Always updating item to current item, as when you use ItemSwitch() the current item updates to next

        if (lerpCoin == true)   //When on and in bounds, will move coin above head
        {
            LerpCoin();
        }
        if(lerpPraise == true)
        {
            LerpPraise();
        }
        if(whiteFlashing == true)
        {
            LerpWhiteFlash();
        }
        
        if(Input.GetKeyDown(KeyCode.Space))
        {
            WhiteFlash();
        }
    }

    public void MoveCoin()
    {
        startPos = item.transform.position;     //Starting point is always based on current item

        coinImage.transform.position = startPos;    //Coin will spawn at the items starting position
        coinImage.SetActive(true);

        lerpCoin = true;
    }

    void LerpCoin()
    {
        float endValue = (startPos.y + floatHeightAmount);
        // The lerp factor is a fraction of the remaining gap, so the motion eases out and never
        // quite reaches endValue. For example, lerpSpeed 5 at 60 fps covers about 8% of the gap
        // per frame. Mathf.Lerp clamps the factor, so a long frame snaps straight to the end.
        float newY = Mathf.Lerp(coinImage.transform.position.y, endValue, Time.deltaTime * lerpSpeed); //Move towards new Y and deactivate when in bounds

        // Assigning a Vector2 to a position sets z to 0.
        Vector2 newPos = new Vector2(coinImage.transform.position.x, newY);
        coinImage.transform.position = newPos;

        // The 0.25 margin is what ends the animation, since the eased value only approaches
        // endValue. If floatHeightAmount is 0.25 or less, this passes on the first frame.
        if (coinImage.transform.position.y >= endValue - 0.25)
        {
            lerpCoin = false;
            coinImage.SetActive(false);
        }
    }

    /// <summary>
    /// Index 4 shows the separate Korean text object. Every other index writes to the shared
    /// object. Each praise array needs an entry at every language index in use. An unknown type
    /// only logs, keeping the previous text, and the message is still moved and shown.
    /// </summary>
    public void setPraiseMessage(string type)
    {
        int langNumber = GameData.langNum;

        if (langNumber != 4)
        {
            praiseMessage.SetActive(true);
            praiseMessageKorean.SetActive(false);

            switch (type)
            {
                case "great":
                    praiseMessageText.text = languages.praiseMessages.great[langNumber];
                    break;
                case "amazing":
                    praiseMessageText.text = languages.praiseMessages.amazing[langNumber];
                    break;
                case "recovery":
                    praiseMessageText.text = languages.praiseMessages.recovery[langNumber];
                    break;
                case "flip":
                    praiseMessageText.text = languages.praiseMessages.flip[langNumber];
                    break;
                default:
                    Debug.Log("Error: No praise message set");
                    break;
            }
        }
        else if (langNumber == 4) //Korean
        {
            praiseMessage.SetActive(false);
            praiseMessageKorean.SetActive(true);

            switch (type)
            {
                case "great":
                    praiseMessageTextKorean.text = languages.praiseMessages.great[langNumber];
                    break;
                case "amazing":
                    praiseMessageTextKorean.text = languages.praiseMessages.amazing[langNumber];
                    break;
                case "recovery":
                    praiseMessageTextKorean.text = languages.praiseMessages.recovery[langNumber];
                    break;
                case "flip":
                    praiseMessageTextKorean.text = languages.praiseMessages.flip[langNumber];
                    break;
                default:
                    Debug.Log("Error: No praise message set");
                    break;
            }
        }

        MovePraise();
    }

    void MovePraise()
    {
        startPos = item.transform.position;     //Starting point is always based on current item

        shownPraiseMessage = GameData.langNum == 4 ? praiseMessageKorean : praiseMessage;
        shownPraiseMessage.transform.position = startPos;    //Praise message will spawn at the items starting position
        shownPraiseMessage.SetActive(true);

        lerpPraise = true;
    }

    void LerpPraise()
    {
        float endValue = (startPos.y + floatHeightAmount);
        float newY = Mathf.Lerp(shownPraiseMessage.transform.position.y, endValue, Time.deltaTime * lerpSpeed); //Move towards new Y and deactivate when in bounds

        Vector2 newPos = new Vector2(shownPraiseMessage.transform.position.x, newY);
        shownPraiseMessage.transform.position = newPos;

        if (shownPraiseMessage.transform.position.y >= endValue - 0.25)
        {
            lerpPraise = false;
            shownPraiseMessage.SetActive(false);
        }
    }

    public void ScoreDisplay()
    {
        StartCoroutine(IncrementScoreDisplay());
    }

    /// <summary>
    /// Counts from 1 up to newScore with 1/score seconds between steps, so a score of 20 takes 20
    /// steps of 0.05 s. A score of 0 or less leaves the text unchanged. WaitForSeconds lasts at
    /// least one frame, so large scores take longer: 300 at 60 fps is about 5 s.
    /// </summary>
    IEnumerator IncrementScoreDisplay()
    {
        int score = GameManager.instance.newScore;
        for (int i = 1; i < score+1; i++)
        {
            gameOverPanelScoreText.text = i.ToString();
            yield return new WaitForSeconds(1f/score);
        }
    }

    /// <summary>
    /// The timer climbs to flashTime and then falls back to 0, and alpha is timer/flashTime scaled
    /// by the peak. With 0.2 and 0.7, alpha reaches 0.7 after 0.2 s and returns to 0 after 0.4 s.
    /// </summary>
    void LerpWhiteFlash()
    {
        var color = whiteFlash.color;
        // Unscaled time keeps the flash running when Time.timeScale is 0 or slowed. The lower
        // clamp stops the timer going negative on the way down.
        flashTimer = Mathf.Clamp(flashTimer + flashDir * Time.unscaledDeltaTime, 0, int.MaxValue);
        color.a = Mathf.Lerp(0, 1f, flashTimer / flashTime) * flashFadeToOpacity;

        if (flashDir > 0 && flashTimer >= flashTime)
        {
            // Flip the direction of the flash as it's reached the highest opacity it should.
            flashDir = -1;
            flashTimer = flashTime;
        }
        else if (flashDir < 0 && flashTimer <= 0)
        {
            // Flash reached original opacity again. Stop the flash.
            flashDir = 1;
            whiteFlashing = false;
            flashTimer = 0;
        }
        whiteFlash.color = color;
    }
    /// <summary>
    /// Restarts from zero even in the middle of a flash.
    /// </summary>
    public void WhiteFlash()
    {
        // Set flash direction to up (white) and set flash opacity to 0. 
        flashDir = 1;
        flashTimer = 0;

        whiteFlashing = true;
    }
}
