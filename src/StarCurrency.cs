using UnityEngine;
using TMPro;

/// <summary>
/// The star wallet of the current scene, kept in GameData.starWallet. Stars are earned per item
/// and spent on levels.
/// </summary>
public class StarCurrency : MonoBehaviour
{
    public PopUps popUps;
    public TextMeshProUGUI starText;

    void Start()
    {
        UpdateDisplay();
    }

    public void AddStars(int amount)
    {
        GameData.starWallet += amount;
        GameData.SaveStarWallet();
        UpdateDisplay();
    }

    /// <summary>
    /// Spends the amount when the wallet holds enough; otherwise spends nothing, shows the
    /// not-enough-stars pop-up and returns false.
    /// </summary>
    public bool TakeStars(int amount)
    {
        if (GameData.starWallet < amount)
        {
            popUps.NotEnoughStars();
            return false;
        }
        GameData.starWallet -= amount;
        GameData.SaveStarWallet();
        PlayerPrefs.Save();
        UpdateDisplay();
        return true;
    }

    private void UpdateDisplay()
    {
        if (starText)
            starText.text = GameData.starWallet.ToString();
    }
}
