/*
 * Holds an item's id, quantity and price, which are fixed in the constructor and only read
 * afterwards, for example when the Android binding builds Java item objects.
 */
using UnityEngine;

public class MobileInsightItem
{
	public MobileInsightItem (string itemID, int quantity, float price)
	{
		pItemID = itemID;
		pQuantity = quantity;
		pPrice = price;
	}
		
	private string pItemID;
	public string ItemID {
		get {
			return pItemID;
		}
	}
	
	private int pQuantity;
	public int Quantity {
		get {
			return pQuantity;
		}
	}
	
	private float pPrice;
	public float Price {
		get {
			return pPrice;
		}
	}
}
