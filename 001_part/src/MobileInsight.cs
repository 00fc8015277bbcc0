using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The analytics plug-in's facade: sits on the "MobileInsight" object of the scene with the app's
/// keys, and hands each event to the binding of the platform the app is built for.
/// </summary>
public class MobileInsight : MonoBehaviour
{
	public string Android_APP_ID;
	public string Android_APP_SECRET;

	public static void SendSessionStartEvent()
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendStartSessionEvent();
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendStartSessionEvent();
#endif
	}

	public static void SendViewProductEvent(MobileInsightCurrency currency, List<MobileInsightItem> itemList, bool newCustomer, string inDate, string outDate)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendViewProductEvent(currency, itemList, newCustomer, inDate, outDate);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendViewProductEvent(currency, itemList, newCustomer, inDate, outDate);
#endif
	}

	public static void SendAddCartEvent(MobileInsightCurrency currency, List<MobileInsightItem> itemList, bool newCustomer, string inDate, string outDate)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendAddCartEvent(currency, itemList, newCustomer, inDate, outDate);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendAddCartEvent(currency, itemList, newCustomer, inDate, outDate);
#endif
	}

	public static void SendViewBasketEvent(MobileInsightCurrency currency, List<MobileInsightItem> itemList, bool newCustomer, string inDate, string outDate)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendViewBasketEvent(currency, itemList, newCustomer, inDate, outDate);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendViewBasketEvent(currency, itemList, newCustomer, inDate, outDate);
#endif
	}

	public static void SendCheckOutEvent(MobileInsightCurrency currency, List<MobileInsightItem> itemList, bool newCustomer, string inDate, string outDate)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendCheckOutEvent(currency, itemList, newCustomer, inDate, outDate);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendCheckOutEvent(currency, itemList, newCustomer, inDate, outDate);
#endif
	}

	public static void SendPaymentInfoEvent(MobileInsightCurrency currency, List<MobileInsightItem> itemList, bool newCustomer, string inDate, string outDate)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendPaymentInfoEvent(currency, itemList, newCustomer, inDate, outDate);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendPaymentInfoEvent(currency, itemList, newCustomer, inDate, outDate);
#endif
	}

	public static void SendAddFavoriteEvent(MobileInsightCurrency currency, List<MobileInsightItem> itemList, bool newCustomer, string inDate, string outDate)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendAddFavoriteEvent(currency, itemList, newCustomer, inDate, outDate);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendAddFavoriteEvent(currency, itemList, newCustomer, inDate, outDate);
#endif
	}

	public static void SendPurchaseEvent(MobileInsightCurrency currency, List<MobileInsightItem> itemList, string orderID, bool newCustomer, string inDate, string outDate)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendPurchaseEvent(currency, itemList, orderID, newCustomer, inDate, outDate);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendPurchaseEvent(currency, itemList, orderID, newCustomer, inDate, outDate);
#endif
	}

	public static void SendSearchEvent(string query)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendSearchEvent(query);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendSearchEvent(query);
#endif
	}

	public static void SendShareEvent(string method, string contentName, string contentType, MIEventContentType contentID)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendShareEvent(method, contentName, contentType, (int)contentID);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendShareEvent(method, contentName, contentType, (int)contentID);
#endif
	}

	public static void SendReviewEvent(int rate, string contentName, string contentType, string contentID)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendReviewEvent(rate, contentName, contentType, contentID);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendReviewEvent(rate, contentName, contentType, contentID);
#endif
	}

	public static void SendLoginEvent(string method, bool success, string status)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendLoginEvent(method, success, status);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendLoginEvent(method, success, status);
#endif
	}

	public static void SendInviteEvent(string method)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendInviteEvent(method);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendInviteEvent(method);
#endif
	}

	public static void SendStartLevelEvent(string eventStr, int level)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendStartLevelEvent(eventStr, level);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendStartLevelEvent(eventStr, level);
#endif
	}

	public static void SendEndLevelEvent(string eventStr, int achievement, bool success)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendEndLevelEvent(eventStr, achievement, success);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendEndLevelEvent(eventStr, achievement, success);
#endif
	}

	public static void SendTutorialEvent(string contentID, bool success)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendTutorialEvent(contentID, success);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendTutorialEvent(contentID, success);
#endif
	}

	public static void SendCustom1Event(string value1, string value2, string value3, string value4)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendCustom1Event(value1, value2, value3, value4);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendCustom1Event(value1, value2, value3, value4);
#endif
	}

	public static void SendCustom2Event(string value1, string value2, string value3, string value4)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendCustom2Event(value1, value2, value3, value4);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendCustom2Event(value1, value2, value3, value4);
#endif
	}

	public static void SendCustom3Event(string value1, string value2, string value3, string value4)
	{
#if UNITY_ANDROID
		MobileInsightBindingAndroid.SendCustom3Event(value1, value2, value3, value4);
#elif UNITY_IPHONE
		MobileInsightBindingiOS.SendCustom3Event(value1, value2, value3, value4);
#endif
	}
}
