/*
 * Rebuilds the row of skin slots for one item: each visible slot gets a frame sprite for selected,
 * unlocked or locked, a centred price or star marker when locked, and a fresh instance of the
 * item's animated prefab showing that slot's skin. Skin lists come from GameManager's skin data,
 * and selection and unlock flags from GameData, all indexed by slot number. Awake must run first,
 * since it sizes the array that tracks spawned previews so each rebuild can destroy the previous
 * ones.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;

public class SkinSelect : MonoBehaviour
{
	public SkinSlot[] skinSlots;
	public ItemDisplay[] itemPrefabs;
	private GameObject[] displayItems;

	public Sprite skinSlotNormal;
	public Sprite skinSlotSelected;
	public Sprite skinSlotLocked;
	public Sprite gemSprite;
	public Sprite coinSprite;

	private int skinLength;
	public float spacing = 4f;
	
	void Awake()
	{
		displayItems = new GameObject[skinSlots.Length];
	}

	public void UpdateSkinSlots(int itemIndex)
	{
		var skins = GameManager.instance.skinData.itemSkins[itemIndex].skins;
		var skinIndex = GameData.items[itemIndex].skinIndex;
		var unlockedSkins = GameData.items[itemIndex].skinsUnlocked;

		//ignore the alternate skin for normal guy
		if(itemIndex == 0 && PlayerPrefs.GetInt("Tester") == 0)
			skinLength = skins.Length - 1;
		else
			skinLength = skins.Length;

		// Loops over slots, not skins, so skins beyond skinSlots.Length never appear; with 5 skins
		// for item 0 and no Tester key (GetInt returns 0), skinLength is 4 and slots 4 onward are
		// hidden.
		for(int i = 0; i < skinSlots.Length; i++)
		{
			//destroy existing display item
			// First identify if the items exists before destroying
			if (displayItems[i] != null)
			{
				Destroy(displayItems[i]);
			}
			if(i < skinLength)
			{
				skinSlots[i].gameObject.SetActive(true);
				var childCount = skinSlots[i].transform.childCount;

				// The selected test comes before the unlocked test, so the selected slot shows the
				// selected frame whatever its unlock flag.
				if(skinIndex == i) //selected
				{
					if(skinSlots[i].priceDisplay)
						skinSlots[i].priceDisplay.SetActive(false);

					skinSlots[i].GetComponent<Image>().sprite = skinSlotSelected;
				}
				else if(unlockedSkins[i]) //unlocked but not selected
				{
					if(skinSlots[i].priceDisplay)
						skinSlots[i].priceDisplay.SetActive(false);

					skinSlots[i].GetComponent<Image>().sprite = skinSlotNormal;
				}
				else //locked
				{
					//activate cost text and icons
					if(skinSlots[i].priceDisplay)
						skinSlots[i].priceDisplay.SetActive(true);

					skinSlots[i].GetComponent<Image>().sprite = skinSlotLocked;

					if(childCount > 0)
					{
						bool hasCurrency = false;
						bool hasStars = false;
						int cost = 0;
						// When several currency requirements exist, the last one sets both the
						// cost and the icon.
						foreach(var requirement in skins[i].purchaseRequirements)
						{
							switch(requirement.purchaseRequirement)
							{
								case(PurchaseRequirement.Coins):
								hasCurrency = true;
								cost = requirement.amount;
								skinSlots[i].priceIcon.sprite = coinSprite;
								break;

								case(PurchaseRequirement.Gems):
								hasCurrency = true;
								cost = requirement.amount;
								skinSlots[i].priceIcon.sprite = gemSprite;
								break;

								case(PurchaseRequirement.Stars):
								hasStars = true;
								break;

								default:
								Debug.Log("Purchase requirement not recognised");
								break;
							}
						}

						skinSlots[i].priceIcon.gameObject.SetActive(hasCurrency);
						skinSlots[i].price.gameObject.SetActive(hasCurrency);
						if(hasCurrency)
							skinSlots[i].price.text = cost.ToString();

						var priceIconTransform = skinSlots[i].priceIcon.GetComponent<RectTransform>();
						var priceTextTransform = skinSlots[i].price.GetComponent<RectTransform>();

						// Sizes the text rect to the number first so the layout below uses its
						// real width.
						priceTextTransform.sizeDelta = skinSlots[i].price.GetPreferredValues();

						// With centred pivots this centres icon, gap and text as one group around
						// x = 0: spacing 4, icon 20 and text 30 give centre 27, text at x 12
						// spanning -3 to 27, icon at -17 spanning -27 to -7.
						var centre = ((spacing + priceIconTransform.sizeDelta.x + priceTextTransform.sizeDelta.x) / 2);
						Vector2 tempPos = priceTextTransform.localPosition;

						tempPos.x = centre - (priceTextTransform.sizeDelta.x / 2);
						priceTextTransform.localPosition = tempPos;

						tempPos = priceIconTransform.localPosition;
						tempPos.x = -centre + (priceIconTransform.sizeDelta.x / 2);
						priceIconTransform.localPosition = tempPos;

						skinSlots[i].stars.SetActive(hasStars);

					}
				}

				// itemPrefabs is offset by ScrollSnap's itemStartIndex, e.g. start 1 and itemIndex
				// 3 pick prefab 2.
				var skeliAnim = Instantiate(itemPrefabs[itemIndex - ScrollSnap.instance.itemStartIndex],
		                            skinSlots[i].transform.position,
		                            Quaternion.identity,
		                            skinSlots[i].transform);
				displayItems[i] = skeliAnim.gameObject;

				foreach(SkeletonGraphic skeli in skeliAnim.skellies)
					skeli.Skeleton.SetSkin(skins[i].skinName);

				//move image to the bottom layer so that it's behind all the background elements
				//keeps rest of the spine objects in the right order
				skeliAnim.transform.SetAsFirstSibling();
			}
			else
			{
				skinSlots[i].gameObject.SetActive(false);
			}
		}
	}
}
