/*
 * Picks the first enabled event, checking the notify category before the cooking party, and
 * attaches the matching manager component. It then waits frame by frame until that manager reports
 * standby. The back button and the popup's OK button lead to the Home scene. When no event is
 * enabled, an expiration popup is shown and the footer is hidden. IsLoaded is set at the end of
 * every path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 有効なイベントを探して、対応したイベント画面を築き上げる
/// 戻るボタンでホームへ戻る
/// </summary>
public class EventManager : GMonoBehaviour
{
	private bool isLoaded;
	/// <summary>
	/// 終了しているかどうか
	/// </summary>
	public bool IsLoaded
	{
		get
		{
			return isLoaded;
		}
		// Setting true sends AnnounceLoaded and then OnSceneLoaded before storing the value;
		// setting false only stores it.
		set
		{
			if (value)
			{
				SendMessage("AnnounceLoaded");
				SendMessage("OnSceneLoaded");
			}
			isLoaded = value;
		}
	}

	private DataEvent.Data mEventInfo;

	private IEnumerator Start()
	{
		HeaderAccessor.footerObject.SetActive(true);
		HeaderAccessor.footerObject_HomeButton.SetActive(false);
        HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);

		// 戻るボタンを登録
		BackButtonDispatcher.Clear();
		// Clearing first makes backHome the only back-button handler while this scene is up.
		BackButtonDispatcher.Add(backHome);

		bool is_valid = false;
		// ベースイベント
		if (!is_valid)
        {
			mEventInfo = DataEvent.GetEnableData(DataEvent.eEVENT_CATEGORY.NOTIFY_EVENT);
			if (mEventInfo != null)
			{
				EventNotifyManager enm = gameObject.GetComponent<EventNotifyManager>();
				if (enm == null)
                {
					enm = gameObject.AddComponent<EventNotifyManager>();
				}
				if (enm != null)
                {
					enm.Init(mEventInfo);
					// Yields one frame per check; this coroutine does not continue until Init has
					// set IsStandby.
					while(!enm.IsStandby)
                    {
						yield return null;
					}

					is_valid = true;
					HeaderAccessor.headerObject.SetActive(false);
				}
			}
        }

		// 料理祭り
		if (!is_valid)
		{
			mEventInfo = DataEvent.GetEnableData(DataEvent.eEVENT_CATEGORY.COOKING_PARTY);
			if (mEventInfo != null)
			{
				EventCookingPartyManager ecpm = gameObject.GetComponent<EventCookingPartyManager>();
				if (ecpm == null)
				{
					ecpm = gameObject.AddComponent<EventCookingPartyManager>();
				}
				if (ecpm != null)
				{
					ecpm.Init(mEventInfo);
					while (!ecpm.IsStandby)
					{
						yield return null;
					}

					is_valid = true;
					HeaderAccessor.headerObject.SetActive(false);
				}
			}
		}

		// 有効なイベントが見つからなかった場合
		if (!is_valid)
        {
			// Tapping OK calls onTapOk, which returns to Home.
			PopupCommon.Open(
				PopupCommon.eType.OK
				, StaticDataLoader.GetSystemTextByKey("error_event_expiration_title")
				, StaticDataLoader.GetSystemTextByKey("error_event_expiration_text")
				, onTapOk
			);
			HeaderAccessor.footerObject.SetActive(false);
		}

        // Reached in every path, including after the expiration popup.
        IsLoaded = true;
	}

	private void onTapOk()
    {
		backHome();
	}

	private void Update()
	{
	}

	private void backHome()
	{
		SceneManager.Search().ChangeSceneWithAnimation("Home");
	}

	private void OnSceneChanged()
	{
		globalObject.blinderPanel.inputStealer.SetActive(false);
	}

	private void OnSceneLoaded()
	{
	}
}
