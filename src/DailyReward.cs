/*
 * Runs the daily chest pick. Clicking one of three chests rolls a reward, credits it at once and
 * plays that chest's Spine opening animation. When the animation ends, the amount is shown on the
 * rewards panel. The rolled type and amount are kept in fields, so DisplayReward, AddDoubleAmount
 * and the two getters all read the same result afterwards. A chest click also disables all three
 * buttons, reports the choice to analytics and calls dailyCheck.SetNewTime.
 */
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour
{
    public CoinCurrency coinCurrency;
    public GemCurrency gemCurrency;
    public DailyCheck dailyCheck;
    public Analytics analytics;

    public GameObject rewardsPanel;
    public SkeletonGraphic blackboard;

    public GameObject dailyChests;

    public GameObject coinRewardDis;
    public GameObject coinAmountDis;
    TextMeshProUGUI coinAmountDisText;

    public GameObject gemRewardDis;
    public GameObject gemAmountDis;
    TextMeshProUGUI gemAmountDisText;

    public SkeletonAnimation chest0Animation;
    public SkeletonAnimation chest1Animation;
    public SkeletonAnimation chest2Animation;

    public Button chest0Button;
    public Button chest1Button;
    public Button chest2Button;

    /// <summary>
    /// Last chest clicked and the rolled reward. They start at 0, so reading them before any chest
    /// is opened reports type 0 with amount 0.
    /// </summary>
    private int chestNum;
    private int rewardTypeNum;
    private int rewardAmount;

    public float smallCoinPercent = 0.4f;
    public float largeCoinPercent = 0.4f;
    public float gemPercent = 0.2f;

    /// <summary>
    /// The bounds go to Random.Range with int arguments, whose upper bound is exclusive. The
    /// defaults therefore give 5–14 small coins, 25–99 large coins and 1–3 gems.
    /// </summary>
    public int minSmallCoinAmount = 5;
    public int maxSmallCoinAmount = 15;

    public int minLargeCoinAmount = 25;
    public int maxLargeCoinAmount = 100;

    public int minGemAmount = 1;
    public int maxGemAmount = 4;
    

    // Start is called before the first frame update
    void Start()
    {
        // Cached here because DisplayReward and AddDoubleAmount write to these texts later.
        coinAmountDisText = coinAmountDis.GetComponent<TextMeshProUGUI>();
        gemAmountDisText = gemAmountDis.GetComponent<TextMeshProUGUI>();

        UpdateBlackboard();
    }

    /// <summary>
    /// Reads GameData.langNum on each call and picks the matching blackboard skin for 0 to 4. Any
    /// other value logs a message and falls back to the English skin.
    /// </summary>
    public void UpdateBlackboard()
    {
        if (GameData.langNum == 0)
        {
            blackboard.Skeleton.SetSkin("DoubleEN");
        }
        else if(GameData.langNum == 1)
        {
            blackboard.Skeleton.SetSkin("DoubleFR");
        }
        else if(GameData.langNum == 2)
        {
            blackboard.Skeleton.SetSkin("DoubleNL");
        }
        else if(GameData.langNum == 3)
        {
            blackboard.Skeleton.SetSkin("DoubleDE");
        }
        else if(GameData.langNum == 4)
        {
            blackboard.Skeleton.SetSkin("DoubleKO");
        }
        else
        {
            Debug.Log("Defaulted to English");
            blackboard.Skeleton.SetSkin("DoubleEN");
        }
    }

    public void onChest0Click()
    {
        // chestNum must be set before OpenChest, which uses it for the analytics event and to
        // choose the animation and text offset.
        chestNum = 0;
        OpenChest();
        dailyCheck.SetNewTime();
    }

    public void onChest1Click()
    {
        chestNum = 1;
        OpenChest();
        dailyCheck.SetNewTime();
    }

    public void onChest2Click()
    {
        chestNum = 2;
        OpenChest();
        dailyCheck.SetNewTime();
    }

    //Stops you opening other chests, runs the animation and increases the currency amount you get.
    void OpenChest()
    {
        //Event
        analytics.DailyChestChosen(chestNum);

        //Stops you opening other chests
        chest0Button.enabled = false;
        chest1Button.enabled = false;
        chest2Button.enabled = false;

        //Picks a reward
        var num = Random.value;
        // Random.value lies in [0,1]. With the defaults 0.2 and 0.4, values above 0.6 give small
        // coins, values above 0.2 give large coins, and the rest give gems. For example, 0.5 fails
        // the first test and passes the second, so it yields type 1.
        if (num > gemPercent + largeCoinPercent)
        {
            rewardTypeNum = 0;
        }
        else if(num > gemPercent)
        {
            rewardTypeNum = 1;
        }
        else
        {
            rewardTypeNum = 2;
        }

        //Picks a random number between range, set in inspector
        //Increments the amount

        //Small coin
        if (rewardTypeNum == 0)
        {
            rewardAmount = Random.Range(minSmallCoinAmount, maxSmallCoinAmount);
            // Currency is credited here, before the opening animation plays, so the reward is
            // already added when the panel appears.
            coinCurrency.AddCoins(rewardAmount, true);
        }

        //Large coin
        else if(rewardTypeNum == 1)
        {
            rewardAmount = Random.Range(minLargeCoinAmount, maxLargeCoinAmount);
            coinCurrency.AddCoins(rewardAmount, true);
        }

        //Gem
        else if(rewardTypeNum == 2)
        {
            rewardAmount = Random.Range(minGemAmount, maxGemAmount);
            gemCurrency.AddGems(rewardAmount);
        }
        else
        {
            Debug.LogError("rewardTypeNum amount of range?");
        }

        //Move the rewards text to the left slight to make sure text sits in middle of the chest
        if (chestNum == 0) {
            // Chest 0 shifts both reward displays 160 local units left, chest 2 shifts them right,
            // and chest 1 leaves them in place. The shift is relative to wherever the displays
            // currently sit.
            Vector3 movement = new Vector3(160, 0, 0);
            coinRewardDis.transform.localPosition -= movement;
            gemRewardDis.transform.localPosition -= movement;

            chest0Animation.AnimationName = "Opening";
            // Setting AnimationName starts the opening clip. The End handler swaps to the idle
            // clip and reveals the amount only after that clip finishes.
            chest0Animation.AnimationState.End += delegate (Spine.TrackEntry e)
            {
                chest0Animation.AnimationName = "Opened Idle";
                
                DisplayReward(); //Open the reward panel
            };
        }
        else if (chestNum == 1) {
            chest1Animation.AnimationName = "Opening";
            chest1Animation.AnimationState.End += delegate (Spine.TrackEntry e)
            {
                chest1Animation.AnimationName = "Opened Idle";

                DisplayReward(); //Open the reward panel
            };
        }
        else if (chestNum == 2) {
            Vector3 movement = new Vector3(160, 0, 0);
            coinRewardDis.transform.localPosition += movement;
            gemRewardDis.transform.localPosition += movement;

            chest2Animation.AnimationName = "Opening";
            chest2Animation.AnimationState.End += delegate (Spine.TrackEntry e)
            {
                chest2Animation.AnimationName = "Opened Idle";

                DisplayReward(); //Open the reward panel
            };
        }

        //Show the panel
        rewardsPanel.SetActive(true);

    }

    /// <summary>
    /// Shows the display that matches the rolled type. Types 0 and 1 share the coin display.
    /// </summary>
    void DisplayReward()
    {
        //Set the reward to show
        if(rewardTypeNum == 0 || rewardTypeNum == 1)
        {
            coinAmountDisText.text = rewardAmount.ToString();
            coinRewardDis.SetActive(true);
        }
        else if(rewardTypeNum == 2)
        {
            gemAmountDisText.text = rewardAmount.ToString();
            gemRewardDis.SetActive(true);
        }
        else
        {
            Debug.LogError("rewardTypeNum amount of range?");
        }
    }

    /// <summary>
    /// Credits rewardAmount a second time, so the total received is doubled, and shows twice the
    /// amount. For example, a 40-coin roll adds another 40 and displays 80.
    /// </summary>
    public void AddDoubleAmount()
    {
        if (rewardTypeNum == 0 || rewardTypeNum == 1)
        {
            coinCurrency.AddCoins(rewardAmount, true);
            coinAmountDisText.text = (rewardAmount+rewardAmount).ToString();
            Debug.Log("Reward doubled");
        }
        else if (rewardTypeNum == 2)
        {
            gemCurrency.AddGems(rewardAmount);
            gemAmountDisText.text = (rewardAmount + rewardAmount).ToString();
            Debug.Log("Reward doubled");
        }
        else
        {
            Debug.LogError("rewardTypeNum amount of range?");
        }
    }

    /// <summary>
    /// Hides both the rewards panel and the whole chest selection.
    /// </summary>
    public void onRewardsBackClick()
    {
        rewardsPanel.SetActive(false);
        dailyChests.SetActive(false);
    }

    /// <summary>
    /// Returns 0 or 1 for coin rewards and 2 for gems, as set by the last OpenChest.
    /// </summary>
    public int GetRewardTypeNum()
    {
        return rewardTypeNum;
    }

    public int GetRewardAmount()
    {
        return rewardAmount;
    }
}
