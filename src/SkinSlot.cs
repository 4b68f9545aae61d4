/*
 * Holds references to one skin slot's price display, icon, text and star marker.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SkinSlot : MonoBehaviour
{
	public Image priceIcon;
	public GameObject priceDisplay;
	public GameObject stars;
	public TextMeshProUGUI price;
	
}
