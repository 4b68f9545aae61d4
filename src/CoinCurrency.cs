using UnityEngine;
using TMPro;

/// <summary>
/// The coin wallet of the current scene. GameData.coinWallet holds the real amount; the count on
/// screen can lag behind it while a pickup's particles fly to the coin icon.
/// </summary>
public class CoinCurrency : MonoBehaviour
{
    public static CoinCurrency instance;

    public PopUps popUps;
    public Transform coinIcon;
    public TextMeshProUGUI coinText;

    public float bulgeAmount = 0.3f;
    public float bulgeDuration = 0.3f;

    private int displayWallet;
    private float bulgeTimer;
    private Vector3 iconScale;

    void Awake()
    {
        // The newest wallet replaces any older one, so instance belongs to the scene just loaded.
        instance = this;
        if (coinIcon)
            iconScale = coinIcon.localScale;
    }

    void Start()
    {
        displayWallet = GameData.coinWallet;
        UpdateDisplay();
    }

    void Update()
    {
        // A wallet emptied outside (GameData.Reset) is shown at once; only a rise may lag.
        if (displayWallet > GameData.coinWallet)
        {
            displayWallet = GameData.coinWallet;
            UpdateDisplay();
        }
        if (bulgeTimer > 0 && coinIcon)
        {
            bulgeTimer = Mathf.Max(bulgeTimer - Time.deltaTime, 0);
            // Grows quickly and eases back: t runs 1 to 0, the size peaks where t is 0.5.
            float t = bulgeTimer / bulgeDuration;
            coinIcon.localScale = iconScale * (1 + Mathf.Sin(t * Mathf.PI) * bulgeAmount);
        }
    }

    /// <summary>
    /// Adds to the wallet and saves it. With showNow false the count on screen waits for
    /// IncrementDisplayWallet, called when a pickup's particles reach the coin icon.
    /// </summary>
    public void AddCoins(int amount, bool showNow)
    {
        GameData.coinWallet += amount;
        GameData.SaveCoinWallet();
        if (showNow)
        {
            displayWallet += amount;
            UpdateDisplay();
        }
    }

    public bool CanAfford(int amount)
    {
        return GameData.coinWallet >= amount;
    }

    /// <summary>
    /// Spends the amount when the wallet holds enough; otherwise spends nothing and shows the
    /// not-enough-coins pop-up.
    /// </summary>
    public bool TakeCoins(int amount)
    {
        if (!CanAfford(amount))
        {
            popUps.NotEnoughCoins();
            return false;
        }
        GameData.coinWallet -= amount;
        GameData.SaveCoinWallet();
        PlayerPrefs.Save();
        displayWallet = GameData.coinWallet;
        UpdateDisplay();
        return true;
    }

    public void BulgeCoin()
    {
        bulgeTimer = bulgeDuration;
    }

    /// <summary>
    /// Credits one collected coin to the count on screen, never past the wallet.
    /// </summary>
    public void IncrementDisplayWallet()
    {
        displayWallet = Mathf.Min(displayWallet + 1, GameData.coinWallet);
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        if (coinText)
            coinText.text = displayWallet.ToString();
    }
}
