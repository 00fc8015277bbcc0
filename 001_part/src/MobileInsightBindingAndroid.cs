/*
 * Builds Java analytics event objects through Unity's JNI bridge and hands them to the Java
 * MobileInsight class. Each public Send method creates one Java event by class name, fills it with
 * setter calls, and passes it to SendEvent, which adds the current Unity activity. Currency and
 * item data reach Java through CreateCurrency, CreateItem and CreateItemArrayList, which turn the
 * C# MobileInsightCurrency and MobileInsightItem values into Java objects. User fields are kept in
 * a private singleton, and each SetUser method changes it and then pushes the whole record through
 * SendUser. Java wrappers sit in using blocks so their references are released when each call
 * finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every member is static. The only state kept between calls is the nested User singleton, and each
/// event object lives only for the length of its Send call.
/// </summary>
public class MobileInsightBindingAndroid
{
	/// <summary>
	/// Holds the last values passed to the SetUser methods, so that a change to one field can
	/// resend the complete user record.
	/// </summary>
	private class User
	{
		/// <summary>
		/// The constructor is private, so only the static instance below exists. Gender starts at
		/// 2, CustomerID starts empty and BirthYear starts at 0, and SendUser reports these values
		/// for any field not yet set.
		/// </summary>
		private User()
		{
			Gender = 2;
			CustomerID = string.Empty;
			BirthYear = 0;
		}
		
		/// <summary>
		/// Created once when the User type is first used and never replaced, so stored values
		/// persist across calls for as long as the class stays loaded.
		/// </summary>
		private static User instance = new User();
		
		private int gender;
		public int Gender
		{
			get
			{
				return gender;
			}
			set
			{
				gender = value;
			}
		}
		
		private string customerID;
		public string CustomerID
		{
			get
			{
				return customerID;
			}
			set
			{
				customerID = value;
			}
		}
		
		private int birthYear;
		public int BirthYear
		{
			get
			{
				return birthYear;
			}
			set
			{
				birthYear = value;
			}
		}
		
		public static User Instance
		{
			get
			{
				return instance;
			}
		}
	} 
	
	/// <summary>
	/// The session event carries no fields, so it goes to SendEvent straight after it is
	/// constructed. The using block disposes the C# wrapper after the hand-off.
	/// </summary>
	public static void SendStartSessionEvent ()
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MIStartSessionEvent")){
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// The commerce events share one sequence: currency, then items, then the new-customer flag,
	/// then the in and out dates. All of them are set before SendEvent, so the Java side receives a
	/// fully populated event. A null currency or item list is turned into a default Java object
	/// instead of being skipped.
	/// </summary>
	public static void SendViewProductEvent (MobileInsightCurrency currency,
	                                         List<MobileInsightItem> itemList,
	                                         bool newCustomer,
	                                         string inDate,
	                                         string outDate)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MIViewProductEvent")) {
			// CreateCurrency returns a new wrapper owned by the caller. This using releases it
			// once setCurrency has run, because the Java event holds its own reference.
			using (AndroidJavaObject currencyJava = CreateCurrency (currency)) {
				// The setter's return value sits in an empty using only to release the
				// AndroidJavaObject that Call<AndroidJavaObject> creates for it. The event itself
				// stays referenced by eventJava. The event setters below use the same pattern.
				using (eventJava.Call<AndroidJavaObject> ("setCurrency", currencyJava)) {
				}
			}
			using (AndroidJavaObject itemListJava = CreateItemArrayList (itemList)) {
				// addItem receives the whole java.util.ArrayList in a single call rather than one
				// item at a time.
				using (eventJava.Call<AndroidJavaObject> ("addItem", itemListJava)) {
				}
			}
			using (eventJava.Call<AndroidJavaObject> ("setNewCustomer", newCustomer)) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setIn", MobileInsightBindingUtil.ValidateDateString (inDate))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setOut", MobileInsightBindingUtil.ValidateDateString (outDate))) {
			}
			// This call must come last, because it hands the event over and the enclosing using
			// disposes eventJava right after it.
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// Uses the same field order and null handling as SendViewProductEvent. Only the Java event
	/// class differs.
	/// </summary>
	public static void SendAddCartEvent (MobileInsightCurrency currency,
	                                     List<MobileInsightItem> itemList,
	                                     bool newCustomer,
	                                     string inDate,
	                                     string outDate)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MIAddCartEvent")) {
			using (AndroidJavaObject currencyJava = CreateCurrency (currency)) {
				using (eventJava.Call<AndroidJavaObject> ("setCurrency", currencyJava)) {
				}
			}
			using (AndroidJavaObject itemListJava = CreateItemArrayList (itemList)) {
				using (eventJava.Call<AndroidJavaObject> ("addItem", itemListJava)) {
				}
			}
			using (eventJava.Call<AndroidJavaObject> ("setNewCustomer", newCustomer)) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setIn", MobileInsightBindingUtil.ValidateDateString (inDate))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setOut", MobileInsightBindingUtil.ValidateDateString (outDate))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// Identical to SendViewProductEvent apart from the Java event class.
	/// </summary>
	public static void SendViewBasketEvent (MobileInsightCurrency currency,
	                                        List<MobileInsightItem> itemList,
	                                        bool newCustomer,
	                                        string inDate,
	                                        string outDate)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MIViewBasketEvent")) {
			using (AndroidJavaObject currencyJava = CreateCurrency (currency)) {
				using (eventJava.Call<AndroidJavaObject> ("setCurrency", currencyJava)) {
				}
			}
			using (AndroidJavaObject itemListJava = CreateItemArrayList (itemList)) {
				using (eventJava.Call<AndroidJavaObject> ("addItem", itemListJava)) {
				}
			}
			using (eventJava.Call<AndroidJavaObject> ("setNewCustomer", newCustomer)) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setIn", MobileInsightBindingUtil.ValidateDateString (inDate))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setOut", MobileInsightBindingUtil.ValidateDateString (outDate))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// Identical to SendViewProductEvent apart from the Java event class.
	/// </summary>
	public static void SendCheckOutEvent (MobileInsightCurrency currency,
	                                      List<MobileInsightItem> itemList,
	                                      bool newCustomer,
	                                      string inDate,
	                                      string outDate)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MICheckOutEvent")) {
			using (AndroidJavaObject currencyJava = CreateCurrency (currency)) {
				using (eventJava.Call<AndroidJavaObject> ("setCurrency", currencyJava)) {
				}
			}
			using (AndroidJavaObject itemListJava = CreateItemArrayList (itemList)) {
				using (eventJava.Call<AndroidJavaObject> ("addItem", itemListJava)) {
				}
			}
			using (eventJava.Call<AndroidJavaObject> ("setNewCustomer", newCustomer)) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setIn", MobileInsightBindingUtil.ValidateDateString (inDate))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setOut", MobileInsightBindingUtil.ValidateDateString (outDate))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// Unlike the other commerce events, the Java purchase event takes the currency and the first
	/// item as constructor arguments. At least one item is therefore required, and the remaining
	/// items are added afterwards.
	/// </summary>
	public static void SendPurchaseEvent (MobileInsightCurrency currency,
	                                      List<MobileInsightItem> itemList,
	                                      string orderID,
	                                      bool newCustomer,
	                                      string inDate,
	                                      string outDate)
	{
		// A null or empty list is logged and dropped with no event sent, because there would be no
		// item to give the constructor.
		if (null == itemList || itemList.Count < 1) {
			Debug.LogError ("MobileInsightItem object is nothing!");
			return;
		}
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MIPurchaseEvent",
	                                                          CreateCurrency (currency),
																CreateItem (itemList [0]))) {
			// Only the items after the first go through addItem, so the first item is not added
			// twice. With 3 items, item 0 goes to the constructor and GetRange(1, 2) sends items 1
			// and 2. With exactly 1 item this block is skipped.
			if (1 < itemList.Count) {
				using (AndroidJavaObject itemListJava = CreateItemArrayList (itemList.GetRange (1, itemList.Count - 1))) {
					using (eventJava.Call<AndroidJavaObject> ("addItem", itemListJava)) {
					}
				}
			}
			// Among the events in this file, only the purchase event sets an event-level id.
			using (eventJava.Call<AndroidJavaObject> ("setId", MobileInsightBindingUtil.ValidateString (orderID))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setNewCustomer", newCustomer)) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setIn", MobileInsightBindingUtil.ValidateDateString (inDate))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setOut", MobileInsightBindingUtil.ValidateDateString (outDate))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// Same sequence as SendViewProductEvent. Only the Java event class differs.
	/// </summary>
	public static void SendPaymentInfoEvent (MobileInsightCurrency currency,
	                                         List<MobileInsightItem> itemList,
	                                         bool newCustomer,
	                                         string inDate,
	                                         string outDate)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MIPaymentInfoEvent")) {
			using (AndroidJavaObject currencyJava = CreateCurrency (currency)) {
				using (eventJava.Call<AndroidJavaObject> ("setCurrency", currencyJava)) {
				}
			}
			using (AndroidJavaObject itemListJava = CreateItemArrayList (itemList)) {
				using (eventJava.Call<AndroidJavaObject> ("addItem", itemListJava)) {
				}
			}
			using (eventJava.Call<AndroidJavaObject> ("setNewCustomer", newCustomer)) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setIn", MobileInsightBindingUtil.ValidateDateString (inDate))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setOut", MobileInsightBindingUtil.ValidateDateString (outDate))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// Same sequence as SendViewProductEvent. Only the Java event class differs.
	/// </summary>
	public static void SendAddFavoriteEvent (MobileInsightCurrency currency,
	                                         List<MobileInsightItem> itemList,
	                                         bool newCustomer,
	                                         string inDate,
	                                         string outDate)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MIAddFavoriteEvent")) {
			using (AndroidJavaObject currencyJava = CreateCurrency (currency)) {
				using (eventJava.Call<AndroidJavaObject> ("setCurrency", currencyJava)) {
				}
			}
			using (AndroidJavaObject itemListJava = CreateItemArrayList (itemList)) {
				using (eventJava.Call<AndroidJavaObject> ("addItem", itemListJava)) {
				}
			}
			using (eventJava.Call<AndroidJavaObject> ("setNewCustomer", newCustomer)) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setIn", MobileInsightBindingUtil.ValidateDateString (inDate))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setOut", MobileInsightBindingUtil.ValidateDateString (outDate))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// Here and in the non-commerce events below, each string argument goes through
	/// MobileInsightBindingUtil.ValidateString before it is passed to a Java setter.
	/// </summary>
	public static void SendSearchEvent (string query)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MISearchEvent")) {
			using (eventJava.Call<AndroidJavaObject> ("setQuery", MobileInsightBindingUtil.ValidateString (query))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// contentID is an int here and goes to setContentId unconverted. SendReviewEvent and
	/// SendTutorialEvent pass a string to a setter of the same name, and JNI picks the Java
	/// overload by argument type.
	/// </summary>
	public static void SendShareEvent (string method,
	                                   string contentName,
	                                   string contentType,
	                                   int contentID)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MIShareEvent")) {
			using (eventJava.Call<AndroidJavaObject> ("setMethod", MobileInsightBindingUtil.ValidateString (method))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setContentName", MobileInsightBindingUtil.ValidateString (contentName))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setContentType", MobileInsightBindingUtil.ValidateString (contentType))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setContentId", contentID)) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// rate is passed on as a Java int with no range check on this side.
	/// </summary>
	public static void SendReviewEvent (int rate,
	                                    string contentName,
	                                    string contentType,
	                                    string contentID)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MIReviewEvent")) {
			using (eventJava.Call<AndroidJavaObject> ("setRate", rate)) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setContentName", MobileInsightBindingUtil.ValidateString (contentName))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setContentType", MobileInsightBindingUtil.ValidateString (contentType))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setContentId", MobileInsightBindingUtil.ValidateString (contentID))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// Sets method, success and status in the same order as SendLoginEvent. Only the Java event
	/// class differs.
	/// </summary>
	public static void SendSignUpEvent (string method,
	                                    bool success,
	                                    string status)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MISignUpEvent")) {
			using (eventJava.Call<AndroidJavaObject> ("setMethod", MobileInsightBindingUtil.ValidateString (method))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setSuccess", success)) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setStatus", MobileInsightBindingUtil.ValidateString (status))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// Mirrors SendSignUpEvent field for field.
	/// </summary>
	public static void SendLoginEvent (string method,
	                                   bool success,
	                                   string status)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MILoginEvent")) {
			using (eventJava.Call<AndroidJavaObject> ("setMethod", MobileInsightBindingUtil.ValidateString (method))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setSuccess", success)) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setStatus", MobileInsightBindingUtil.ValidateString (status))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// Carries a single validated string field.
	/// </summary>
	public static void SendInviteEvent (string method)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MIInviteEvent")) {
			using (eventJava.Call<AndroidJavaObject> ("setMethod", MobileInsightBindingUtil.ValidateString (method))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// level is passed to setUiLevel unchanged, with no range check.
	/// </summary>
	public static void SendStartLevelEvent (string eventStr,
	                                        int level)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MIStartLevelEvent")) {
			using (eventJava.Call<AndroidJavaObject> ("setEvent", MobileInsightBindingUtil.ValidateString (eventStr))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setUiLevel", level)) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// The event string, achievement and success flag are all set before sending, and achievement
	/// is passed to setUiAchievement as a plain int.
	/// </summary>
	public static void SendEndLevelEvent (string eventStr,
	                                      int achievement,
	                                      bool success)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MIEndLevelEvent")) {
			using (eventJava.Call<AndroidJavaObject> ("setEvent", MobileInsightBindingUtil.ValidateString (eventStr))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setUiAchievement", achievement)) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setSuccess", success)) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// contentID is a string here and is validated before setContentId, unlike the int taken by
	/// SendShareEvent.
	/// </summary>
	public static void SendTutorialEvent (string contentID,
	                                      bool success)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MITutorialEvent")) {
			using (eventJava.Call<AndroidJavaObject> ("setContentId", MobileInsightBindingUtil.ValidateString (contentID))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setSuccess", success)) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// The scheme string goes to setDeepLinkUri after validation only. No URI parsing happens on
	/// this side.
	/// </summary>
	public static void SendDeeplinkEvent (string scheme)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MIDeepLinkEvent")) {
			using (eventJava.Call<AndroidJavaObject> ("setDeepLinkUri", MobileInsightBindingUtil.ValidateString (scheme))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// The three custom events are identical apart from the Java class. Each one maps value1
	/// through value4 to setKey1 through setKey4 in order.
	/// </summary>
	public static void SendCustom1Event (string value1,
	                                     string value2,
	                                     string value3,
	                                     string value4)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MICustomEvent1")) {
			using (eventJava.Call<AndroidJavaObject> ("setKey1", MobileInsightBindingUtil.ValidateString (value1))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setKey2", MobileInsightBindingUtil.ValidateString (value2))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setKey3", MobileInsightBindingUtil.ValidateString (value3))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setKey4", MobileInsightBindingUtil.ValidateString (value4))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// Same key mapping as SendCustom1Event.
	/// </summary>
	public static void SendCustom2Event (string value1,
	                                     string value2,
	                                     string value3,
	                                     string value4)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MICustomEvent2")) {
			using (eventJava.Call<AndroidJavaObject> ("setKey1", MobileInsightBindingUtil.ValidateString (value1))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setKey2", MobileInsightBindingUtil.ValidateString (value2))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setKey3", MobileInsightBindingUtil.ValidateString (value3))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setKey4", MobileInsightBindingUtil.ValidateString (value4))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// Same key mapping as SendCustom1Event.
	/// </summary>
	public static void SendCustom3Event (string value1,
	                                     string value2,
	                                     string value3,
	                                     string value4)
	{
		using (AndroidJavaObject eventJava = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MICustomEvent3")) {
			using (eventJava.Call<AndroidJavaObject> ("setKey1", MobileInsightBindingUtil.ValidateString (value1))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setKey2", MobileInsightBindingUtil.ValidateString (value2))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setKey3", MobileInsightBindingUtil.ValidateString (value3))) {
			}
			using (eventJava.Call<AndroidJavaObject> ("setKey4", MobileInsightBindingUtil.ValidateString (value4))) {
			}
			SendEvent (eventJava);
		}
	}
	
	/// <summary>
	/// Writes all three fields to the singleton and then sends once, so a full update costs one
	/// Java call instead of three.
	/// </summary>
	public static void SetUser(int gender, string customerID, int birthYear)
	{
		User.Instance.Gender = gender;
		User.Instance.CustomerID = MobileInsightBindingUtil.ValidateDateString (customerID);
		User.Instance.BirthYear = birthYear;
		
		SendUser (User.Instance);
	}
	
	/// <summary>
	/// Changes only gender. The other fields keep whatever earlier calls stored, and the full
	/// record is sent again. For example, SetUserCustomerID("a") followed by SetUserGender(1) sends
	/// id "a" together with gender 1.
	/// </summary>
	public static void SetUserGender(int gender)
	{
		User.Instance.Gender = gender;
		
		SendUser (User.Instance);
	}
	
	/// <summary>
	/// Updates the stored id and resends the whole record, keeping the gender and birth year from
	/// earlier calls.
	/// </summary>
	public static void SetUserCustomerID(string customerID)
	{
		User.Instance.CustomerID = MobileInsightBindingUtil.ValidateDateString (customerID);
		
		SendUser (User.Instance);
	}
	
	/// <summary>
	/// Updates the birth year and resends the whole record, keeping the other stored fields.
	/// </summary>
	public static void SetUserBirthYear(int birthYear)
	{
		User.Instance.BirthYear = birthYear;
		
		SendUser (User.Instance);
	}

	/// <summary>
	/// Reads UnityPlayer's static currentActivity on every call rather than caching it, then passes
	/// the activity and the event to the static addEvent method. The caller keeps ownership of
	/// miEvent and disposes it afterwards.
	/// </summary>
	private static void SendEvent (AndroidJavaObject miEvent)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
				using (AndroidJavaClass jc2 = new AndroidJavaClass ("jp.co.yahoo.android.mobileinsight.MobileInsight")) {
					jc2.CallStatic ("addEvent", jo, miEvent);
				}
			}
		}
	}

	/// <summary>
	/// Returns a Java currency object that the caller must dispose, while the MICurrency class
	/// wrapper is released before returning. IsSoft chooses between the static soft and hard
	/// factories, and the code string goes through ValidateCurrencyType first.
	/// </summary>
	private static AndroidJavaObject CreateCurrency (MobileInsightCurrency currency)
	{
		AndroidJavaObject obj;
		using (AndroidJavaClass jc = new AndroidJavaClass ("jp.co.yahoo.android.mobileinsight.MICurrency")) {
			if (null != currency) {
				if (currency.IsSoft) {
					obj = jc.CallStatic<AndroidJavaObject> ("soft", MobileInsightBindingUtil.ValidateCurrencyType (currency.Currency));
				} else {
					obj = jc.CallStatic<AndroidJavaObject> ("hard", MobileInsightBindingUtil.ValidateCurrencyType (currency.Currency));
				}
			} else {
				// A null currency falls back to the hard factory with an empty code instead of
				// skipping the call.
				obj = jc.CallStatic<AndroidJavaObject> ("hard", (string.Empty));
			}
		}
		return obj;
	}
	
	/// <summary>
	/// Builds the Java item with an empty id, a 0.0 price and a 0 quantity, then overwrites these
	/// through setters when item is non-null. A null item therefore yields an item with those
	/// initial values. The caller owns the returned wrapper.
	/// </summary>
	private static AndroidJavaObject CreateItem (MobileInsightItem item)
	{
		AndroidJavaObject obj = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.defaultevent.MIEventItems", string.Empty, 0.0, 0);
		if (null != item) {
			using (obj.Call<AndroidJavaObject> ("setId", MobileInsightBindingUtil.ValidateItemID (item.ItemID))) {
			}
			// The cast makes Unity pass a Java double. Passing the float as it is would map to a
			// Java float argument.
			using (obj.Call<AndroidJavaObject> ("setPrice", (double)item.Price)) {
			}
			using (obj.Call<AndroidJavaObject> ("setQuantity", item.Quantity)) {
			}
		}
		return obj;
	}
	
	/// <summary>
	/// Returns a java.util.ArrayList that the caller must dispose. A null or empty list gives an
	/// empty ArrayList, and every element, null ones included, becomes one Java item in the same
	/// order.
	/// </summary>
	private static AndroidJavaObject CreateItemArrayList (List<MobileInsightItem> itemList)
	{
		AndroidJavaObject obj = new AndroidJavaObject ("java.util.ArrayList");
		if (null != itemList) {
			for (int i = 0; i < itemList.Count; i++) {
				// Each item's C# wrapper is disposed right after add, while the ArrayList keeps
				// its own reference to the Java object.
				using (AndroidJavaObject itemObj = CreateItem (itemList [i])) {
					// Java's add returns a boolean, so Call<bool> matches its signature. The
					// result is ignored.
					obj.Call<bool> ("add", itemObj);
				}
			}
		}
		return obj;
	}

	/// <summary>
	/// Copies the singleton's three fields into a fresh MIUserData and passes it to the static
	/// setUserData. The non-generic Call is used here because no return value is kept, so there are
	/// no returned wrappers to release.
	/// </summary>
	private static void SendUser(User user)
	{
		using (AndroidJavaObject userData = new AndroidJavaObject ("jp.co.yahoo.android.mobileinsight.MIUserData")) {
			
			// All three setters run before setUserData, so the Java object is complete when it is
			// handed over.
			userData.Call ("setGender", user.Gender);
			userData.Call ("setId", user.CustomerID);
			userData.Call ("setBirth", user.BirthYear);
			
			using (AndroidJavaClass jc2 = new AndroidJavaClass ("jp.co.yahoo.android.mobileinsight.MobileInsight")) {				
				jc2.CallStatic ("setUserData", userData);
			}
		}
	}
}
