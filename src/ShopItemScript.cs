/*
 * Fills one shop row with an item's texts and icon and toggles its purchased state, which shows
 * either the purchased mark or the price, never both.
 */
using UnityEngine;
using UnityEngine.UI;
using hdoplatform.domain;

public class ShopItemScript : MonoBehaviour {

	public GameObject Background;
	public GameObject IconImage;
	public GameObject Name;
	public GameObject Description;
	public GameObject Price;
	public GameObject PurchasedMark;

	public Sprite SpriteNormal;
	public Sprite SpriteHighlited;

	public bool IsPurchased = false;
	public bool IsHighlited = false;

	public string ItemID = string.Empty;

	public void SetupShopItem(bool isPurchased, string itemID, string nameStr, string descriptionStr, string priceStr, string imageName){
		ItemID = itemID;

		Price.GetComponent<Text>().text = priceStr;
		Name.GetComponent<Text>().text = nameStr;
		Description.GetComponent<Text>().text = descriptionStr;

		// The icon is loaded from Resources under Images/IAPIcons by name; a missing asset yields
		// a null sprite.
		Sprite iconSpr = Resources.Load ("Images/IAPIcons/"+imageName, typeof(Sprite)) as Sprite;
		IconImage.GetComponent<Image>().sprite = iconSpr;

		if(isPurchased) {
			Debug.LogWarning("TIMETRAP : IAP has been added as checked: "+itemID);
		}

		// Setup and later purchase updates share this one path for the mark and the price.
		SetIsPurchased(isPurchased);
	}

	public void SetIsPurchased(bool isPurchased){
		if(isPurchased) {
			Debug.LogWarning("TIMETRP : IAP is marking as checked: "+ItemID);
		}

		IsPurchased = isPurchased;
		PurchasedMark.SetActive(IsPurchased);
		Price.SetActive(!IsPurchased);
	}
}
