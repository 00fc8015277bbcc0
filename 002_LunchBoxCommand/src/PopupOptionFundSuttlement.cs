/*
 * Returns the agreement popup's text line by index from StaticDataLoader.s_FundSuttlementText.
 */
using UnityEngine;

/// <summary>
/// 資金決済法に基づく表記
/// </summary>
public class PopupOptionFundSuttlement : PopupAgreementText
{
	protected override string GetText(int line)
	{
		return StaticDataLoader.s_FundSuttlementText.records[line].Text;
	}
}
