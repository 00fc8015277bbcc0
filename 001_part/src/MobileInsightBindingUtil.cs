using UnityEngine;

/// <summary>
/// Checks shared by both bindings: whatever they give is what reaches the native SDK, so no null
/// is ever handed on.
/// </summary>
public class MobileInsightBindingUtil
{
	// null は空文字にする
	public static string ValidateString(string str)
	{
		return (null == str) ? string.Empty : str;
	}

	// 日付（形式：yyyy/MM/dd）。null は空文字にする
	public static string ValidateDateString(string date)
	{
		return ValidateString(date);
	}

	// 通貨コード。null は空文字にする
	public static string ValidateCurrencyType(string currency)
	{
		return ValidateString(currency);
	}

	// アイテムID。null は空文字にする
	public static string ValidateItemID(string itemID)
	{
		return ValidateString(itemID);
	}

	// null の通貨は空コードのハード通貨にする
	public static MobileInsightCurrency ValidateCurrency(MobileInsightCurrency currency)
	{
		return (null == currency) ? new MobileInsightCurrency() : currency;
	}

	// null のアイテムは空ID・数量0・価格0にする
	public static MobileInsightItem ValidateItem(MobileInsightItem item)
	{
		return (null == item) ? new MobileInsightItem(string.Empty, 0, 0.0f) : item;
	}
}
