using UnityEngine;
using System;
using System.Collections.Generic;

public class MobileInsightBindingiOS
{
	#if UNITY_IPHONE
	private static bool isStartTrack = false;
	#endif
	
	// 引数：(appID, appSecret)
	public static void StartTrack(string appID, string appSecret)
	{
		#if UNITY_IPHONE
		if (!isStartTrack) {
			isStartTrack = true;
		}
		#endif
	}
	
	public static void SendStartSessionEvent()
	{
	}
	
	public static void SendViewProductEvent(MobileInsightCurrency currency, List<MobileInsightItem> itemList, bool newCustomer, string inDate, string outDate)
	{
	}
	
	public static void SendAddCartEvent(MobileInsightCurrency currency, List<MobileInsightItem> itemList, bool newCustomer, string inDate, string outDate)
	{
	}
	
	public static void SendViewBasketEvent(MobileInsightCurrency currency, List<MobileInsightItem> itemList, bool newCustomer, string inDate, string outDate)
	{
	}
	
	public static void SendCheckOutEvent(MobileInsightCurrency currency, List<MobileInsightItem> itemList, bool newCustomer, string inDate, string outDate)
	{
	}
	
	public static void SendPurchaseEvent(MobileInsightCurrency currency, List<MobileInsightItem> itemList, string orderID, bool newCustomer, string inDate, string outDate)
	{
	}

	public static void SendPaymentInfoEvent(MobileInsightCurrency currency, List<MobileInsightItem> itemList, bool newCustomer, string inDate, string outDate)
	{
	}
	
	public static void SendAddFavoriteEvent(MobileInsightCurrency currency, List<MobileInsightItem> itemList, bool newCustomer, string inDate, string outDate)
	{
	}
	
	public static void SendSearchEvent(string query)
	{
	}
	
	public static void SendShareEvent(string method, string contentName, string contentType, int contentID)
	{
	}
	
	public static void SendReviewEvent(int rate, string contentName, string contentType, string contentID)
	{
	}
	
	public static void SendSignUpEvent(string method, bool success, string status)
	{
	}
	
	public static void SendLoginEvent(string method, bool success, string status)
	{
	}
	
	public static void SendInviteEvent(string method)
	{
	}

	public static void SendStartLevelEvent(string eventStr, int level)
	{
	}
	
	public static void SendEndLevelEvent(string eventStr, int achievement, bool success)
	{
	}
	
	public static void SendTutorialEvent(string contentID, bool success)
	{
	}
	
	public static void SendDeeplinkEvent(string scheme)
	{
	}
	
	public static void SendCustom1Event(string value1, string value2, string value3, string value4)
	{
	}
	
	public static void SendCustom2Event(string value1, string value2, string value3, string value4)
	{
	}
	
	public static void SendCustom3Event(string value1, string value2, string value3, string value4)
	{
	}
	
	public static void SetUser(int gender, string customerID, int birthYear)
	{
	}
	
	public static void SetUserGender(int gender)
	{
	}
	
	public static void SetUserCustomerID(string customerID)
	{
	}
	
	public static void SetUserBirthYear(int birthYear)
	{
	}
	
	#region 内部関数
	
	#if UNITY_IPHONE
	
	// Currencyの構造体用構造体
	private struct CurrencyStruct
	{
		public string currency;
		public bool isSoft;
		
		public CurrencyStruct (string currency, bool isSoft)
		{
			this.currency = currency;
			this.isSoft = isSoft;
		}
	}
	
	// Itemの構造体用構造体
	private struct ItemStruct
	{
		public string itemID;
		public int quantity;
		public float price;
		
		public ItemStruct (string itemID, int quantity, float price)
		{
			this.itemID = itemID;
			this.quantity = quantity;
			this.price = price;
		}
	}
	
	// Currencyの構造体作成
	private static CurrencyStruct CreateCurrencyStruct(MobileInsightCurrency currency)
	{
		MobileInsightCurrency v = MobileInsightBindingUtil.ValidateCurrency(currency);
		CurrencyStruct c = new CurrencyStruct(MobileInsightBindingUtil.ValidateCurrencyType(v.Currency), v.IsSoft);
		return c;
	}
	
	// Itemの配列用構造体作成
	private static ItemStruct[] CreateItemStructArray(List<MobileInsightItem> itemList)
	{
		ItemStruct[] itemStructArray;
		if (null != itemList && 0 < itemList.Count) {
			itemStructArray = new ItemStruct[itemList.Count];
			for (int i = 0; i < itemList.Count; i++) {
				MobileInsightItem item = MobileInsightBindingUtil.ValidateItem(itemList[i]);
				itemStructArray[i] = new ItemStruct(MobileInsightBindingUtil.ValidateItemID(item.ItemID), item.Quantity, item.Price);
			}
		} else {
			itemStructArray = new ItemStruct[0];
		}
		return itemStructArray;
	}
	
	#endif
	
	#endregion
}
