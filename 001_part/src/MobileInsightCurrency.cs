/*
 * Holds a currency code string and a hard or soft flag. SetHardCurrency maps an MICurrencyType
 * value to its three-letter code, while the two string setters accept any code and mark it as hard
 * or soft.
 */
using UnityEngine;

public class MobileInsightCurrency
{
	/// <summary>
	/// A new instance is hard with an empty code until one of the setters runs.
	/// </summary>
	public MobileInsightCurrency ()
	{
		pCurrency = string.Empty;
		pIsSoft = false;
	}
	
	private string pCurrency;
	public string Currency {
		get {
			return pCurrency;
		}
	}
	
	private bool pIsSoft;
	public bool IsSoft {
		get {
			return pIsSoft;
		}
	}
	
	public void SetHardCurrency(MICurrencyType type)
	{
		pIsSoft = false;
		// An enum value without a case leaves pCurrency as it was, although pIsSoft is still
		// cleared.
		switch(type)
		{
		case MICurrencyType.JPY:
			pCurrency = "JPY";
			break;
		case MICurrencyType.KRW:
			pCurrency = "KRW";
			break;
		case MICurrencyType.CNY:
			pCurrency = "CNY";
			break;
		case MICurrencyType.USD:
			pCurrency = "USD";
			break;
		case MICurrencyType.SGD:
			pCurrency = "SGD";
			break;
		case MICurrencyType.IDR:
			pCurrency = "IDR";
			break;
		case MICurrencyType.EUR:
			pCurrency = "EUR";
			break;
		case MICurrencyType.GBP:
			pCurrency = "GBP";
			break;
		}
	}
	
	// 通貨単位を自由に変更する場合はこっちで設定して下さい。形式：通貨１単位の形（例：EUR、ISK）で指定して下さい。
	public void SetHardCurrencyString(string currency)
	{
		pCurrency = currency;
		pIsSoft = false;
	}
	
	public void SetSoftCurrencyString(string currency)
	{
		pCurrency = currency;
		pIsSoft = true;
	}
}
