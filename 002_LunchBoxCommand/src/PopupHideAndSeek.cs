/*
 * Popup for a found hidden egg, opened by HideAndSeekTapReciever. Init fills the text and icon and
 * shows the footer without its home buttons. It then resets the hide-seek appear rate and last
 * appear time in the local cache and reports the discovery to the server. IsFinishLoad returns
 * true only after the server reports success. When the popup is destroyed, it opens either the
 * present popup or the pending announcements, and either path ends by calling the receiver's
 * OnTapEnd.
 */
using UnityEngine;

public class PopupHideAndSeek : PopupController
{
	private DataHideSeek.DataEgg mEgg;

	private HideAndSeekTapReciever mParentReciever;

	/// <summary>
	/// Set to true only in the server success callback, and returned by IsFinishLoad.
	/// </summary>
	private bool mSendFinish;

	public void Init(HideAndSeekTapReciever reciever, DataHideSeek.DataEgg egg)
	{
		this.mSendFinish = false;
		this.mEgg = egg;
		this.mParentReciever = reciever;
		GameObject go = Common.GoFindChild(base.gameObject, "TransformObject/LabelTitle");
		Common.GoSetLabelText(go, StaticDataLoader.GetCommonTextByKey("popup_hide_and_seek_title"));
		go = Common.GoFindChild(base.gameObject, "TransformObject/LabelSubTitle");
		Common.GoSetLabelText(go, StaticDataLoader.GetCommonTextByKey("popup_hide_and_seek_sub_title"));
		go = Common.GoFindChild(base.gameObject, "TransformObject/Explain/LabelExplain");
		Common.GoSetLabelText(go, string.Format(StaticDataLoader.GetCommonTextByKey("popup_hide_and_seek_text"), egg.mName));
		UISprite uISprite = Common.ComponentFindChild<UISprite>(base.gameObject, "TransformObject/Icons/Icon");
		if (uISprite)
		{
			this.globalObject.atlases.SetSpriteByEggId(uISprite, this.mEgg.mEggId, Atlases.eCharaSpriteType.SMALL);
			uISprite.MakePixelPerfect();
		}
		HeaderAccessor.footerObject.SetActive(true);
		HeaderAccessor.footerObject_HomeButton.SetActive(false);
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);
		BackButtonDispatcher.Add(new BackButtonDispatcher.BackDelegate(this.Close), false);
		// The appear rate is reset to 0 and the appear time stamped to now, then saved locally
		// before the request is sent.
		this.globalObject.cacheSave.SetHideSeekAppearRate(0);
		this.globalObject.cacheSave.SetHideSeekLastAppearTime(GameCtrl.GetNowDateTime());
		this.globalObject.cacheSave.ReqSaveLocal();
		this.sendHideSeekDiscover(egg.mId, egg.mEggId);
	}

	protected override bool IsFinishLoad()
	{
		return this.mSendFinish;
	}

	public override void StartOpenAnimation()
	{
		base.StartOpenAnimation();
		this.globalObject.soundManager.PlaySE(SoundManager.eSEName.catch_gudetama.ToString(), false);
	}

	public void OnClickClose()
	{
		BackButtonDispatcher.PopAndExecute();
	}

	/// <summary>
	/// Input stays blocked and the connection indicator shows while the request runs. On failure a
	/// retry error popup resends the same ids, blocking input again.
	/// </summary>
	private void sendHideSeekDiscover(int hide_seek_id, int egg_id)
	{
		this.globalObject.blinderPanel.inputStealer.SetActive(true);
		ConnectionPanel.PlayRequest();
		EggServer.RequestHideSeekDiscover(hide_seek_id, egg_id, delegate(string res_str)
		{
			this.globalObject.blinderPanel.inputStealer.SetActive(false);
			ConnectionPanel.PlayFinish();
			if (BaseServer.IsSuccess(res_str))
			{
				this.mSendFinish = true;
				this.checkNewClearAchieve();
			}
			else
			{
				PopupConnectionError.Open(PopupConnectionError.eType.RETRY, res_str, delegate(PopupConnectionError.eResult a, PopupConnectionError b)
				{
					this.sendHideSeekDiscover(hide_seek_id, egg_id);
				}, true);
			}
		});
	}

	/// <summary>
	/// Queues a clear announcement for each hide-seek achievement that is now cleared. Those in the
	/// DAILY category get the daily clear type.
	/// </summary>
	private void checkNewClearAchieve()
	{
		foreach (DataAchieve.Data current in DataAchieve.GetHideSeekAchieveDatas(false))
		{
			if (UserAchieve.IsAchieveClear(current.mId))
			{
				if (current.mCategory == (int)DataAchieve.eACHIEVE_CATEGORY.DAILY)
				{
					this.globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.DAILY_ACHIEVEMENT_CLEAR, current.mId, 1);
				}
				else
				{
					this.globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.ACHIEVEMENT_CLEAR, current.mId, 1);
				}
			}
		}
	}

	/// <summary>
	/// The popup stays inactive during the capture and share flow. The delegate reactivates it when
	/// the receiver's CloseShareScreen calls it.
	/// </summary>
	public void OnClickCaptureScreen()
	{
		base.gameObject.SetActive(false);
		this.mParentReciever.CaptureScreen(delegate
		{
			base.gameObject.SetActive(true);
		});
	}

	public override void Close()
	{
		base.Close();
		// Hides the footer that Init turned on.
		HeaderAccessor.footerObject.SetActive(false);
	}

	public override void DestroySelf()
	{
		base.DestroySelf();
		// With no present data, OnTapEnd is registered to run after the HOME announcements close.
		// Otherwise the present popup opens with OnTapEnd as its callback.
		if (UserPresent.GetReceivePresentData() == null)
		{
			this.globalObject.userAnnounce.SetOnClosePopupAnnounce(delegate
			{
				this.mParentReciever.OnTapEnd();
			});
			this.globalObject.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME);
		}
		else
		{
			GameObject gameObject = Resources.Load<PopupPresent>("Panels/PopupPresent").OpenByChildAndGetInstance();
			PopupPresent component = gameObject.GetComponent<PopupPresent>();
			component.Init(delegate
			{
				this.mParentReciever.OnTapEnd();
			});
		}
	}
}
