/*
 * Shares a screenshot for the external collaboration event. It hides and shows the configured
 * objects, captures to Constants.externalCollaboCapturePath, waits one second after the capture,
 * and opens the share popup with place EXTERNAL_COLLABO. Unlike ShareScreenEventPage, it leaves
 * the footer and banner untouched. The popup's endShare restores the objects and returns to IDLE.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShareScreenManager : GMonoBehaviour
{
	/// <summary>
	/// キャプチャ時に非表示にするオブジェクト
	/// </summary>
	[SerializeField]
	private List<GameObject> mActiveOffObjects;
	/// <summary>
	/// キャプチャ時に表示するオブジェクト
	/// </summary>
	[SerializeField]
	private List<GameObject> mActiveOnObjects;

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


	private CaptureScreen mCaptureScreen;

	/// <summary>
	/// Cached after the first lookup; when no CaptureScreen is attached, ExecuteShare returns
	/// without changing state.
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

	/// <summary>
	/// シェア
	/// </summary>
	public void ExecuteShare()
	{
		// Only IDLE starts a share, so taps during capture or while the popup is open are ignored.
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


		captureScreen.ScreenShot(Constants.externalCollaboCapturePath, new EventDelegate(), new EventDelegate(endCapture));
	}

	private void endCapture()
	{
	    // Input is unblocked right away; the one-second wait in the coroutine runs before the
	    // popup opens.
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

		// The empty-string fallbacks mean a null message or hashtag reaches the popup as an empty
		// string.
		goPopupDiscoverShare.GetComponent<PopupDiscoverShare>()
			.Init(str,
			hashTag,
			Constants.externalCollaboCapturePath,
			new EventDelegate(endShare),
			GDSns.ePlace.EXTERNAL_COLLABO);
	}


	public void endShare()
	{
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

		m_eState = eState.IDLE;
	}

}
