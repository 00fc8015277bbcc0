/*
 * Item box root; RequestOpenPopupConfirm raises a flag recording that a confirm message was
 * requested.
 */
using UnityEngine;

/// <summary>
/// アイテムボックス。使ったアイテムの確認メッセージの表示を予約される
/// </summary>
public class ItemBoxController : GMonoBehaviour
{
	// 使用確認メッセージの表示予約
	private bool mIsReqOpenPopupConfirm;

	public void RequestOpenPopupConfirm()
	{
		mIsReqOpenPopupConfirm = true;
	}
}
