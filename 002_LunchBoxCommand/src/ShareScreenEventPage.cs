/*
 * Shares a screenshot of an event page. ExecuteShare hides and shows the configured objects, saves
 * and hides the footer, and captures a PNG. Once the capture ends, a coroutine waits one second
 * and then opens the share popup with the message, hashtag, image path and place. The popup's
 * endShare callback restores the objects, footer and banner, and returns to IDLE.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event共通のシェア処理
/// </summary>
public class ShareScreenEventPage : GMonoBehaviour
{
	[SerializeField]
	private List<GameObject> mActiveOffObjects;
	[SerializeField]
	private List<GameObject> mActiveOnObjects;

	/// <summary>
	/// キャプチャ画像 ファイル名
	/// </summary>
	[SerializeField]
	private string mCaptureImageName = string.Empty;

	/// <summary>
	/// シェア文言
	/// </summary>
	[SerializeField]
	private string mShareMessage;

	/// <summary>
	/// ハッシュタグ
	/// </summary>
	[SerializeField]
	private string mHashTag;

	/// <summary>
	/// シェア画面に表示するイベント名
	/// </summary>
	[SerializeField]
	private GDSns.ePlace mPlace;

	// ==============================

	private CaptureScreen mCaptureScreen;

	/// <summary>
	/// Looks up CaptureScreen on this object on first use and caches it; if it is missing,
	/// ExecuteShare does nothing.
	/// </summary>
	private CaptureScreen captureScreen
	{
		get
		{
			if (mCaptureScreen == null)
			{
				mCaptureScreen = GetComponent<CaptureScreen>();
			}

			return mCaptureScreen;
		}
	}
	/// <summary>
	/// フッター
	/// </summary>
	private bool mFooterActive;

	private GameObject goPopupDiscoverShare;

	// ==================

	/// <summary>
	/// 状態
	/// </summary>
	private eState m_eState;
	private enum eState
	{
		IDLE,
		CAPTURE,
		SERVERWAIT,
		SHARE,
	};


	void Start()
	{
		m_eState = eState.IDLE;
	}

	public void OnClickButtonShare()
    {
		ExecuteShare();
    }

	/// <summary>
	/// シェア
	/// </summary>
	public void ExecuteShare()
	{
		if (m_eState != eState.IDLE)
		{
			return;
		}

		if (captureScreen == null)
		{
			return;
		}

		m_eState = eState.CAPTURE;
		globalObject.blinderPanel.inputStealer.SetActive(true);
		globalObject.blinderPanel.DeleteTapEffectAll();

		BannerManager.Instance.SetFooterBannerActive(false);
		// フッター
		mFooterActive = HeaderAccessor.footerObject.activeSelf;
		HeaderAccessor.footerObject.SetActive(false);

		if (mActiveOffObjects != null)
		{
			foreach (GameObject obj in mActiveOffObjects)
			{
				obj.SetActive(false);
			}
		}

		if (mActiveOnObjects != null)
		{
			foreach (GameObject obj in mActiveOnObjects)
			{
				obj.SetActive(true);
			}
		}

		// For example, the name "event" gives capturePathRoot + "/event.png". Share passes the
		// same path to the popup.
		captureScreen.ScreenShot(
					  Constants.capturePathRoot + "/" + mCaptureImageName + ".png"
					, new EventDelegate()
					, new EventDelegate(endCapture)
				);
	}

	private void endCapture()
	{
		// Starts the coroutine by name, so the string must match the method delayClearTrigger.
		StartCoroutine("delayClearTrigger");
		globalObject.blinderPanel.inputStealer.SetActive(false);
	}


	private System.Collections.IEnumerator delayClearTrigger()
	{
		yield return new WaitForSeconds(1.0f);

		// 共有画面に遷移
		Share();
	}

	private void Share()
	{
		// Returns while a popup from an earlier share still exists.
		if (goPopupDiscoverShare)
		{
			return;
		}

		m_eState = eState.SHARE;

		goPopupDiscoverShare = Resources.Load<PopupDiscoverShare>("Panels/PopupDiscoverShare").OpenByChildAndGetInstance();

		// ポップアップの生成に失敗した
		if (!goPopupDiscoverShare)
		{
			return;
		}

		globalObject.blinderPanel.inputStealer.SetActive(true);

		string str = string.Empty;
		if (!string.IsNullOrEmpty(mShareMessage))
		{
			str = mShareMessage;
		}

		string hashTag = string.Empty;
		if (!string.IsNullOrEmpty(mHashTag))
		{
			hashTag = mHashTag;
		}

		goPopupDiscoverShare.GetComponent<PopupDiscoverShare>()
			.Init(str,
			hashTag,
			Constants.capturePathRoot + "/" + mCaptureImageName + ".png",
			new EventDelegate(endShare), 
			mPlace);
	}


	public void endShare()
	{
		// Reverses ExecuteShare: objects hidden for the capture are shown again and the extra ones
		// are hidden.
		if (mActiveOffObjects != null)
		{
			foreach (GameObject obj in mActiveOffObjects)
			{
				obj.SetActive(true);
			}
		}

		if (mActiveOnObjects != null)
		{
			foreach (GameObject obj in mActiveOnObjects)
			{
				obj.SetActive(false);
			}
		}

		// フッター
		HeaderAccessor.footerObject.SetActive(mFooterActive);

		BannerManager.Instance.SetFooterBannerActive(true);
		m_eState = eState.IDLE;
	}
}
