// ハード通貨の通貨コード（MobileInsightCurrency.SetHardCurrency で文字列にする）
public enum MICurrencyType
{
	/// <summary>
	/// Values follow declaration order, so as integers JPY is 0 and GBP is 7.
	/// </summary>
	JPY,
	KRW,
	CNY,
	USD,
	SGD,
	IDR,
	EUR,
	GBP,
}
