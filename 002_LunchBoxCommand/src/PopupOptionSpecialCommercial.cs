/*
 * Returns the agreement popup's text line by index from StaticDataLoader.s_SecialCommercialCode.
 */
using UnityEngine;

/// <summary>
/// 特定商取引法に基づく表記
/// </summary>
public class PopupOptionSpecialCommercial : PopupAgreementText
{
	protected override string GetText(int line)
	{
		return StaticDataLoader.s_SecialCommercialCode.records[line].Text;
	}
}
