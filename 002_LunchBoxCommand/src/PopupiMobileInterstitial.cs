/*
 * Shows an i-mobile interstitial in spot 1 inside a popup that has a loading ring. When the ad
 * reports that it has shown, AdLoadFinish hides the ring and releases the input blocker. Close
 * deletes the spot-1 ad after base closing. Destruction hands control back to HomeStateInitialize
 * for the next popup.
 */
using UnityEngine;

public class PopupiMobileInterstitial : PopupController
{
	private HomeStateInitialize mHomeStateInitialize;

	private Animator mLoadAnme = null;
	private Animator loadAnme
	{
		get
		{
			if (mLoadAnme == null)
			{
				mLoadAnme = Common.ComponentFindChild<Animator>(gameObject, "TransformObject/AdLoadRing");
			}

			return mLoadAnme;
		}
	}
	
	public void Init(HomeStateInitialize _homeStateInitialize)
	{
		mHomeStateInitialize = _homeStateInitialize;

		// The click callback sends the same banner event as the house-ad interstitial.
		iMobileHelper.StartInterstitialCenter(1,(int spotNo) => {
			MobileInsightHelper.SendEvent(MobileInsightHelper.EVENT_TYPE.EV_BGN_BANNER);
		});
		iMobileHelper.SetShowCallback(1,AdLoadFinish);
		
		BackButtonDispatcher.Add(Close);
		BackButtonDispatcher.bTempoTemporarilyEffective = true;
	}

	public void AdLoadFinish(int spot_id)
	{
		loadAnme.gameObject.SetActive(false);
		globalObject.blinderPanel.inputStealer.SetActive(false);
	}
	
	/************************************
	*************************************
	*** イベント関連                  ***
	*************************************
	************************************/
	public void OnClickClose()
	{
		BackButtonDispatcher.PopAndExecute();
	}
	
	/************************************
	*************************************
	*** ポップアップ制御系            ***
	*************************************
	************************************/
	public override void FinishOpen()
	{
		base.FinishOpen();
		// Releases the input blocker after the open animation, even if the ad has not loaded yet.
		globalObject.blinderPanel.inputStealer.SetActive(false);
	}

	public override void Close ()
	{
		// 裏に流されないように削除
		BackButtonDispatcher.bTempoTemporarilyEffective = false;

		base.Close ();

		// 広告を削除
		iMobileHelper.Delete(1);
	}

	public override void DestroySelf ()
	{
		base.DestroySelf();

		// 次のポップアップを呼び出し
		mHomeStateInitialize.CheckInfoAndAnnouncePopup();
	}
}
