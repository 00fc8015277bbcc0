/*
 * Popup that reparents a supplied image under "TransformObject/ImageAttach" and closes itself at
 * most once.
 */
using UnityEngine;

public class PopupTutorialImage : PopupController
{
	/// <summary>
	/// 状態
	/// </summary>
	private enum eState
	{
		IDLE,				///< 待機
		CLOSE,				///< 閉じた状態
	}
	private eState				m_eState;

	public void Init(GameObject imageObjcet)
	{
		Common.GoSetParent(imageObjcet, Common.GoFindChild(gameObject, "TransformObject/ImageAttach"));
	}

	// 閉じる
	public void OnClickClose()
	{
		// 閉じるのはアイドルステータスの時だけ
		if( m_eState != eState.IDLE )
		{
			return;
		}

		// The state starts as IDLE, the first enum value; setting CLOSE before closing makes
		// repeated clicks return early.
		m_eState	= eState.CLOSE;

		Close();
	}
}
