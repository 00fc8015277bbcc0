/*
 * Quit confirmation popup that also shows an ad. Init saves, refreshes local notifications,
 * registers Close as the back-key handler, and uses a weighted roll to pick a Nend banner or an
 * iMobile interstitial. When an ad arrives, the loading ring stops through the static sInstance.
 * Close restores the back-key flag, clears sInstance and removes whichever ad was chosen. Yes
 * quits the app; No runs the back handler, which is Close.
 */
using System;
using UnityEngine;

public class PopupQuit : PopupController
{
    /// <summary>
    /// Lets the static ad callbacks reach the open popup. It is cleared on Close and on Yes, so a
    /// late ad callback does nothing.
    /// </summary>
    private static PopupQuit sInstance = null;
    private eAD_TYPE mAdType;
    private NendUnityPlugin.AD.NendAdBanner mBanner;
    bool bBackKeyEnable = false;

	private void Awake()
	{
        sInstance = this;
	}

    public void Init()
    {
        bBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;

        BackButtonDispatcher.Add(this.Close, false);
	    globalObject.cacheSave.ReqSaveLocal();
        globalObject.localNotification.Refresh();

		GameCtrl.Data gameCtrlData = GameCtrl.GetData();
        // A roll at or below mPerNend picks Nend, and a roll up to the sum of both weights picks
        // iMobile. With weights 30 and 70, a roll of 30 picks Nend and 31 picks iMobile. A roll
        // above the sum leaves mAdType UNKNOWN, and Close then removes no ad.
        int roll = Common.RandGet(gameCtrlData.mAdInterstitialPer.mPerNend + gameCtrlData.mAdInterstitialPer.mPerIMobile);
		if (roll <= gameCtrlData.mAdInterstitialPer.mPerNend) {
			mBanner = BannerManager.Instance.SetAppEndBanner(true);
			if (mBanner != null) {
				mBanner.AdReceived += AdNendReceive;
                mBanner.AdClicked += delegate (object sencer, EventArgs e) {
					MobileInsightHelper.SendEvent(MobileInsightHelper.EVENT_TYPE.EV_END_BANNER);
				};
			}
			mAdType = eAD_TYPE.NEND;
		} else if (roll <= gameCtrlData.mAdInterstitialPer.mPerIMobile + gameCtrlData.mAdInterstitialPer.mPerNend) {
			// Spot number 2 must match SetShowCallback and Delete(2) in Close.
			iMobileHelper.StartInterstitialCenter(2, delegate(int spotNo) {
				MobileInsightHelper.SendEvent(MobileInsightHelper.EVENT_TYPE.EV_END_BANNER);
			});
			iMobileHelper.SetShowCallback(2, AdiMobileReceive);
			mAdType = eAD_TYPE.IMOBILE;
		}
    }

    public void OnClickYes()
    {
		sInstance = null;
        Application.Quit();
    }

    public void OnClickNo()
    {
        // Runs and removes the back handler registered in Init, which is Close.
        BackButtonDispatcher.PopAndExecute();
    }

    public void StopAnimation()
    {
        GameObject adLoadRingObj = transform.FindChild("TransformObject/AdLoadRing").gameObject;
        adLoadRingObj.SetActive(false);
    }

    public override void FinishOpen()
    {
        base.FinishOpen();
        // The back key is forced effective only once the opening has finished.
        BackButtonDispatcher.bTempoTemporarilyEffective = true;
    }

    public override void Close()
    {
        base.Close();
        BackButtonDispatcher.bTempoTemporarilyEffective = bBackKeyEnable;

        sInstance = null;

        StopAnimation();
        switch (mAdType) {
			case eAD_TYPE.NEND:
			BannerManager.Instance.SetAppEndBanner(false);
			break;
			case eAD_TYPE.IMOBILE:
			iMobileHelper.Delete(2);
			break;
		}
    }

    enum eAD_TYPE {
		UNKNOWN,
		NEND,
		IMOBILE
	}

    //--------------------------------------------------------------------------
    // 広告受信
    //--------------------------------------------------------------------------
	private static void AdNendReceive(object sencer, System.EventArgs e)
    {
        if (sInstance != null)
        {
            sInstance.StopAnimation();
        }
    }

	private static void AdiMobileReceive(int spot_id) {
		if (sInstance != null) {
			sInstance.StopAnimation();
		}
	}
}
