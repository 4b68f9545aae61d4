/*
 * Runs the shop scene: Start localizes four labels, using separate Korean objects for language 4
 * and writing Languages.shopTexts entries for the others, then logs the shop opening. Coin packs
 * are bought with gems, each option pairing a gem price with a coin amount, while gem packs go to
 * the IAP component.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

public class Shop : MonoBehaviour
{
	#region Fields

	[Serializable] public class CoinPurchaseButtons
	{
		public Button option0;
		public Button option1;
		public Button option2;
	}

	/// <summary>
	/// Gem cost of each coin pack; these initializers are only defaults, since values saved in the
	/// Inspector replace them.
	/// </summary>
	[Serializable] public class CoinPurchasePrices
	{
		public int option0 = 60;
		public int option1 = 300;
		public int option2 = 800;
	}

	/// <summary>
	/// Coins granted per pack, e.g. option0 pays 60 gems for 300 coins and option2 pays 800 gems
	/// for 4600.
	/// </summary>
	[Serializable] public class CoinPurchaseAmount
	{
		public int option0 = 300;
		public int option1 = 1600;
		public int option2 = 4600;
	}

	[Serializable] public class GemPurchaseButtons
	{
		public Button option0;
		public Button option1;
		public Button option2;
	}

	public CoinPurchaseButtons coinPurchaseButtons;
	public CoinPurchasePrices coinPurchasePrices;
	public CoinPurchaseAmount coinPurchaseAmount;
	public GemPurchaseButtons gemPurchaseButtons;
	public Analytics analytics;
	public CoinCurrency coinCurrency;
	public GemCurrency gemCurrency;
	public Languages languages;
	public IAP iAP;

	public GameObject shop;
	private TextMeshProUGUI shopText;
	/// <summary>
	/// KO objects carry their own Korean content; Start only toggles them and never sets their
	/// text.
	/// </summary>
	public GameObject shopKO;

	public GameObject lowCoins;
	private TextMeshProUGUI lowCoinsText;
	public GameObject lowCoinsKO;

	public GameObject bestVal;
	private TextMeshProUGUI bestValText;
	public GameObject bestValKO;
	public GameObject gems;
	private TextMeshProUGUI gemsText;
	public GameObject gemsKO;

	#endregion

	#region Methods
	
	void Start()
	{
		int lang = GameData.langNum;

		// Exactly one object of each default/KO pair ends up active.
		if(lang != 4)
		{
			shop.SetActive(true);
			shopKO.SetActive(false);
			lowCoins.SetActive(true);
			lowCoinsKO.SetActive(false);
			bestVal.SetActive(true);
			bestValKO.SetActive(false);
			gems.SetActive(true);
			gemsKO.SetActive(false);

			shopText = shop.GetComponent<TextMeshProUGUI>();
			lowCoinsText = lowCoins.GetComponent<TextMeshProUGUI>();
			bestValText = bestVal.GetComponent<TextMeshProUGUI>();
			gemsText = gems.GetComponent<TextMeshProUGUI>();

			shopText.text = languages.shopTexts.shop[lang];
			lowCoinsText.text = languages.shopTexts.lowCoins[lang];
			bestValText.text = languages.shopTexts.bestVal[lang];
			gemsText.text = languages.shopTexts.gems[lang];
		}
		else if(lang == 4)
		{
			shop.SetActive(false);
			shopKO.SetActive(true);
			lowCoins.SetActive(false);
			lowCoinsKO.SetActive(true);
			bestVal.SetActive(false);
			bestValKO.SetActive(true);
			gems.SetActive(false);
			gemsKO.SetActive(true);
		}

		// Reported after the labels are set, once per Start.
		analytics.ShopOpened();
	}

	public void onCoinOption0Click()
	{
		AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);

		// TakeGems is the only gate: coins are added only when it returns true, so any deduction
		// and the not-enough handling depend on it.
		if(gemCurrency.TakeGems(coinPurchasePrices.option0))
		{
			coinCurrency.AddCoins(coinPurchaseAmount.option0, true);
		}
	}
	/// <summary>
	/// Same gate as option0 with the second price and amount pair, 300 gems for 1600 coins.
	/// </summary>
	public void onCoinOption1Click()
	{
		AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);

		if(gemCurrency.TakeGems(coinPurchasePrices.option1))
		{
			coinCurrency.AddCoins(coinPurchaseAmount.option1, true);
		}
	}
	public void onCoinOption2Click()
	{
		AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);

		if(gemCurrency.TakeGems(coinPurchasePrices.option2))
		{
			coinCurrency.AddCoins(coinPurchaseAmount.option2, true);
		}
	}

	/// <summary>
	/// Gem packs are real-money purchases, so the click only starts the IAP flow and nothing is
	/// credited here.
	/// </summary>
	public void onGemOption0Click()
	{
		AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
		iAP.PurchaseGemOption0();
	}
	public void onGemOption1Click()
	{
		AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
		iAP.PurchaseGemOption1();
	}
	public void onGemOption2Click()
	{
		AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
		iAP.PurchaseGemOption2();
	}

	#endregion
}
