/*
 * Drives the MobileInsight send methods and checks what they build on the Java side, using the
 * list of created AndroidJavaObjects and the calls recorded on each. Each test clears that record
 * first so that only its own objects are searched.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MobileInsightTests
{
	/// <summary>
	/// Objects returned by a Java call have returnedBy set, so this picks the last object of the
	/// class that was built with a constructor.
	/// </summary>
	private static AndroidJavaObject Made(string className)
	{
		return AndroidJavaObject.created.Last(o => o.className == className && o.returnedBy == null);
	}

	/// <summary>
	/// Single throws when the method was called zero times or more than once, so each lookup also
	/// checks that the call happened exactly once.
	/// </summary>
	private static object ArgOf(AndroidJavaObject obj, string methodName)
	{
		return obj.CallsTo(methodName).Single().args[0];
	}

	[Fact]
	public void PurchaseEventCarriesCurrencyAndEveryItemToJava()
	{
		AndroidJavaObject.Clear();
		MobileInsightCurrency currency = new MobileInsightCurrency();
		currency.SetHardCurrency(MICurrencyType.USD);
		var items = new List<MobileInsightItem> {
			new MobileInsightItem("egg_01", 2, 1.5f),
			new MobileInsightItem("recipe_07", 3, 4.25f),
		};

		MobileInsight.SendPurchaseEvent(currency, items, "order-9", true, "2026/12/13", "2026/12/14");

		AndroidJavaObject ev = Made("jp.co.yahoo.android.mobileinsight.defaultevent.MIPurchaseEvent");
		// The currency and the first item go to the constructor.
		AndroidJavaObject currencyJava = (AndroidJavaObject)ev.args[0];
		Assert.Equal("hard", currencyJava.returnedBy.methodName);
		Assert.Equal("USD", currencyJava.returnedBy.args[0]);
		// The constructor takes a second argument, which is the first item.
		AndroidJavaObject first = (AndroidJavaObject)ev.args[1];
		Assert.Equal("egg_01", ArgOf(first, "setId"));
		// With expected a double and actual an object, the boxed argument must be a double equal
		// to 1.5, so the float price is widened before it is passed.
		Assert.Equal(1.5, ArgOf(first, "setPrice"));
		Assert.Equal(2, ArgOf(first, "setQuantity"));
		// The rest are added once, as a list.
		AndroidJavaObject list = (AndroidJavaObject)ArgOf(ev, "addItem");
		// Only the second item goes into the list: two items give one add call, which Single
		// checks.
		AndroidJavaObject second = (AndroidJavaObject)ArgOf(list, "add");
		Assert.Equal("recipe_07", ArgOf(second, "setId"));
		Assert.Equal(4.25, ArgOf(second, "setPrice"));
		Assert.Equal(3, ArgOf(second, "setQuantity"));
		Assert.Equal("order-9", ArgOf(ev, "setId"));
		Assert.Equal("2026/12/13", ArgOf(ev, "setIn"));
		// Handed to the SDK against the current activity.
		AndroidJavaObject sdk = Made("jp.co.yahoo.android.mobileinsight.MobileInsight");
		// addEvent's first argument is the activity.
		Assert.Same(ev, sdk.CallsTo("addEvent").Single().args[1]);
	}

	[Fact]
	public void NullValuesReachJavaAsTheValidationGivesThem()
	{
		AndroidJavaObject.Clear();
		var items = new List<MobileInsightItem> { new MobileInsightItem(null, 1, 0.5f) };

		MobileInsight.SendAddCartEvent(null, items, false, null, "2026/12/14");

		AndroidJavaObject ev = Made("jp.co.yahoo.android.mobileinsight.defaultevent.MIAddCartEvent");
		AndroidJavaObject currencyJava = (AndroidJavaObject)ArgOf(ev, "setCurrency");
		// A null currency is passed on as an empty string, not as null.
		Assert.Equal(string.Empty, currencyJava.returnedBy.args[0]);
		AndroidJavaObject item = (AndroidJavaObject)ArgOf((AndroidJavaObject)ArgOf(ev, "addItem"), "add");
		Assert.Equal(MobileInsightBindingUtil.ValidateItemID(null), ArgOf(item, "setId"));
		Assert.Equal(string.Empty, ArgOf(ev, "setIn"));
		Assert.Equal("2026/12/14", ArgOf(ev, "setOut"));
	}

	[Fact]
	public void PurchaseWithoutItemsSendsNothing()
	{
		AndroidJavaObject.Clear();

		MobileInsight.SendPurchaseEvent(new MobileInsightCurrency(), new List<MobileInsightItem>(), "o", true, "", "");

		// An empty item list has no first item for the constructor, so no purchase event object is
		// created.
		Assert.DoesNotContain(AndroidJavaObject.created, o => o.className.EndsWith("MIPurchaseEvent"));
	}
}
