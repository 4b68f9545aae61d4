/*
 * Shows a rewarded Unity Ads video from a button and, when a view is fully watched, pays the coins
 * earned in the current run a second time. Awake initializes the ad service where it is supported,
 * and Start wires the click to ShowAd. Update keeps the button enabled only while the placement is
 * ready. HandleShowResult applies the reward through GameManager's singleton and tells the
 * game-over panel the doubled total.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

[RequireComponent(typeof(Button))]
public class CoinBoostAdButton : MonoBehaviour
{
    public bool testMode;
    Button adButton;
    public Facebook.Unity.Example.GameOverPanel gameOverPanel;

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
        if (adButton)
        {
            // Re-read every frame, so the button greys out while no ad is loaded and comes back
            // once the next one is ready.
            adButton.interactable = Advertisement.IsReady(placementId);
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
                Debug.Log("Doubling Earned Coins");
                // The run's earnings are the wallet minus the snapshot GameManager took when the
                // Game scene started. For example, a wallet of 150 and a start of 100 give 50,
                // which is passed to AddCoins, and the panel is told 100.
                int amount = GameData.coinWallet - GameManager.instance.startWalletVal;
                GameManager.instance.coinCurrency.AddCoins(amount, false);
                gameOverPanel.isDoubled = true;
                gameOverPanel.doubleAmount = amount * 2;
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Rewarded ad " + placementId + " was skipped");
                break;
            case ShowResult.Failed:
                Debug.LogWarning("Rewarded ad " + placementId + " failed to be shown");
                break;
        }
    }
}
