/*
 * Shows the not-enough-coins, stars or gems pop-up on request, activating it only when hidden; a
 * tick click hides all three and the continue button loads the Shop scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopUps : MonoBehaviour
{
    #region Fields

    public GameObject CoinPopUp;
		public GameObject StarPopUp;
		public GameObject GemPopUp;

    #endregion
    
	#region Methods
	
	public void NotEnoughCoins()
    {
        if (!CoinPopUp.activeSelf)
        {
            CoinPopUp.SetActive(true);
        }
    }

    public void NotEnoughStars()
	{
		if (!StarPopUp.activeSelf)
		{
			StarPopUp.SetActive(true);
		}
	}

	public void NotEnoughGems()
	{
		if (!GemPopUp.activeSelf)
		{
			GemPopUp.SetActive(true);
		}
	}

    public void OnContShopClick()
    {
        SceneManager.LoadScene("Shop");
    }

	/// <summary>
	/// Hides all three, whichever one was shown.
	/// </summary>
	public void OnTickClick()
	{
       StarPopUp.SetActive(false);
	   GemPopUp.SetActive(false);
       CoinPopUp.SetActive(false);
	}

	#endregion
}
