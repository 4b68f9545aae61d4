/*
 * Works like the other rewarded-ad button, except that a finished view calls
 * DailyReward.AddDoubleAmount and latches the button off for good.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

[RequireComponent(typeof(Button))]
public class DoubleDailyAdButton : MonoBehaviour
{
    public bool testMode;
    Button adButton;
    /// <summary>
    /// Set only on a Finished result and never cleared here, so each instance grants one doubling.
    /// Skipped or failed views leave it false, and the player may try again.
    /// </summary>
    bool used;
    public DailyReward dailyReward;
    
    public string placementId = "rewardedVideo";
    private string gameID = "YOUR_UNITY_ADS_GAME_ID";

    private void Awake()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameID, testMode);
        }
        
    }

    // Start is called before the first frame update
    void Start()
    {
        adButton = GetComponent<Button>();
        if (adButton)
        {
            adButton.onClick.AddListener(ShowAd);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (adButton && !used)
        {
            adButton.interactable = Advertisement.IsReady(placementId);
        }
        else
        {
            // Once used, the button stays disabled even when another ad is ready.
            adButton.interactable = false;
        }
    }

    public void ShowAd()
    {
        Debug.Log("Showing rewarded video ad...");
        ShowOptions options = new ShowOptions()
        {
            resultCallback = HandleShowResult
        };
        Advertisement.Show(placementId, options);
    }

    void HandleShowResult(ShowResult result)
    {
        switch(result)
        {
            case ShowResult.Finished:
                used = true;
                // Disabled at once inside the callback rather than waiting for the next Update.
                adButton.interactable = false;
                dailyReward.AddDoubleAmount();
                break;
            case ShowResult.Skipped:
                Debug.Log("Rewarded ad " + placementId + " was skipped");
                break;
            case ShowResult.Failed:
                Debug.Log("Rewarded ad " + placementId + " failed to be shown");
                break;
        }
    }
}
