using UnityEngine;
using TMPro;

/// <summary>
/// The gem wallet of the current scene, kept in GameData.gemWallet.
/// </summary>
public class GemCurrency : MonoBehaviour
{
    public static GemCurrency instance;

    public PopUps popUps;
    public TextMeshProUGUI gemText;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // Follows changes made outside, such as GameData.Reset.
        UpdateDisplay();
    }

    public void AddGems(int amount)
    {
        GameData.gemWallet += amount;
        GameData.SaveGemWallet();
        UpdateDisplay();
    }

    public bool CanAfford(int amount)
    {
        return GameData.gemWallet >= amount;
    }

    /// <summary>
    /// Spends the amount when the wallet holds enough; otherwise spends nothing, shows the
    /// not-enough-gems pop-up and returns false.
    /// </summary>
    public bool TakeGems(int amount)
    {
        if (!CanAfford(amount))
        {
            popUps.NotEnoughGems();
            return false;
        }
        GameData.gemWallet -= amount;
        GameData.SaveGemWallet();
        PlayerPrefs.Save();
        UpdateDisplay();
        return true;
    }

    private void UpdateDisplay()
    {
        if (gemText)
            gemText.text = GameData.gemWallet.ToString();
    }
}
