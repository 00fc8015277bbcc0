/*
 * Shows a house-ad interstitial popup. Init fetches the interstitial ad data and closes at once if
 * there is none. Otherwise it counts a request, fills the sprite from an asset-bundle atlas, sizes
 * it and sets the title, hides the header, and registers Close as the back-button action. A URL
 * tap logs the click and opens the ad link with the user code appended. Closing without a tap logs
 * a cancel. Once destroyed, the popup hands control back to HomeStateInitialize for the next
 * popup.
 */
using UnityEngine;

public class PopupPureAdvertisement : PopupController
{
	private HomeStateInitialize mHomeStateInitialize;  
	private DataPureAd.Data mAdData;
	private bool mIsClick = false;
	
	public void Init(HomeStateInitialize _homeStateInitialize)
	{
		mHomeStateInitialize = _homeStateInitialize;

		mAdData = DataPureAd.GetInterStitialPureAdData();
		if(mAdData == null)
		{
			//登録された広告が無いのでウィンドウを表示しない
			Close();
			return;
		}

		//	リクエストカウント加算
		DataPureAd.AddPureAdReqCount(1);

		UISprite adSprite = Common.ComponentFindChild<UISprite>(gameObject, "TransformObject/AdSprite");
		adSprite.atlas = ABLoader.Load<UIAtlas>(mAdData.mAbName, mAdData.mAtlasName);
		adSprite.spriteName = mAdData.mAdId.ToString();
		
		
		//	スプライトサイズ変更
		UIWidget widget = Common.ComponentFindChild<UIWidget>(gameObject, "TransformObject/AdSprite");
		widget.width = mAdData.mSizeWidth;
		widget.height = mAdData.mSizeHeight;
		
		UILabel titleLabel = Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/LabelTitle");
		titleLabel.text = mAdData.mTitle;

		mIsClick = false;

		// 表示イベントの送信
		TapJoyHelper.TrackEvent("PureAdInterstitial","Disp",mAdData.mId.ToString(),string.Empty );

		Common.GoSetActive(HeaderAccessor.headerUIObject, false);
		
		BackButtonDispatcher.Add(Close);
		BackButtonDispatcher.bTempoTemporarilyEffective = true;
	}
	
	/************************************
	*************************************
	*** イベント関連                  ***
	*************************************
	************************************/

	public void OnClickUrl()
	{
		if(!string.IsNullOrEmpty(mAdData.mUrl))
		{
			// TapJoyにイベント送信
			TapJoyHelper.TrackEvent("PureAdInterstitial","Click",mAdData.mId.ToString(),string.Empty );

			MobileInsightHelper.SendEvent(MobileInsightHelper.EVENT_TYPE.EV_BGN_BANNER);

			// The server click log is sent only when mAdInterStitialLog is 1 or more.
			if (GameCtrl.GetData().mAdInterStitialLog >= 1)
			{
				AdServer.RequestAdLog(mAdData.mId, DataPureAd.eAD_TYPE.INTERSTITIAL ,
					(string response) => {} );
			}
			
			// Marks the click so OnClickClose does not also log a cancel.
			mIsClick = true;
			
			Application.OpenURL(mAdData.mUrl + "?" + g2User.GetUserData().mUserCode);
		}
	}
	
	public void OnClickClose()
	{
		if(mIsClick == false)
		{
			// TapJoyにイベント送信
			TapJoyHelper.TrackEvent("PureAdInterstitial","Cancel",mAdData.mId.ToString(),string.Empty );
		}
		// Pops and runs the top back-button handler. Init pushed Close, so the close button and
		// the device back button share one path.
		BackButtonDispatcher.PopAndExecute();
	}

	public override void Close ()
	{
		// Restores the header that Init hid.
		Common.GoSetActive(HeaderAccessor.headerUIObject, true);
		
		// 裏に流されないように削除
		BackButtonDispatcher.bTempoTemporarilyEffective = false;
		
		base.Close ();
	}
	
	public override void DestroySelf ()
	{
        base.DestroySelf();

        // 次のポップアップを呼び出し
        mHomeStateInitialize.CheckInfoAndAnnouncePopup();
	}
}
