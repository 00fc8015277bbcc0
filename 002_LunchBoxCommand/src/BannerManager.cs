/*
 * Rotates a footer ad banner among several ad networks. Init reads the decimal digits of the game
 * data's mEnableAdBunner, turns each known digit into a network entry in mEnableAdList, and hides
 * each footer it starts. With two or more entries, Update shows one network at a time through
 * SetFooterBannerActive and keeps it up for that network's display time before moving on; with one
 * entry, that entry is shown once and never rotated. OnMoviePlay pauses and resumes the rotation
 * timer, and ReloadAbData stops the rotation. Instance is only set in Start, and most calls do
 * nothing until Init has run.
 */
using System.Collections.Generic; 
using System; 
using UnityEngine; 
 
/// <summary> 
/// フッタバナーの切り替えを制御するクラス 
/// </summary> 
public class BannerManager : GMonoBehaviour 
{ 
	public enum eAD_TYPE : int
	{
		UNKNOWN = 0,
		NEND = 1,
		I_MOBILE = 2,
		PURE_AD = 3,
		AMOAD = 4,
		ADMOB = 5,
	}

	/// <summary> 
	/// フッターバナーが有効かどうか
	/// </summary> 
	private static bool mIsEnableBanner = false;
	/// <summary> 
	/// 初期化されているかどうか 
	/// </summary> 
	private bool mIsInitialized = false;
	/// <summary> 
	/// フッターバナーを切り替えるタイマー 
	/// </summary> 
	private int mUpdateTime = 60;
	/// <summary> 
	/// バナー表示のリスト 
	/// </summary> 
	private List<int> mEnableAdList;
	/// <summary> 
	/// バナー表示の現在のインデックス 
	/// </summary> 
	private int mEnableAdIndex = 0;

	private DateTime mStartTime;

	private static BannerManager mInstance =	null;
	/// <summary> 
	/// シングルトンインスタンス 
	/// </summary> 
	public static BannerManager Instance
	{
		get
		{
			return mInstance;
		}
	}

	private PureAdBanner mPureAdBanner = null;
	private PureAdBanner pureAdBanner
	{
		get
		{
			if(mPureAdBanner == null)
			{
				mPureAdBanner = Common.ComponentFindChild<PureAdBanner>(gameObject, "PureAdBannerAnchor/Banner");
			}

			return mPureAdBanner;
		}
	}

	private bool mDispPureAdBanner = false;

	/// <summary>
	/// Position of the NEND entry in mEnableAdList, so OnMoviePlay can continue the rotation after
	/// it.
	/// </summary>
	private int mNendIndex = 0;
	
	private void Start()
	{
		mInstance = this;
	}
	
	/// <summary> 
	/// 初期化 
	/// </summary> 
	public void Init(bool re_load)
	{
		// インスタンスに記憶 
		mEnableAdList = new List<int>();
		mEnableAdIndex = 0;

		bool isEnablePureBanner = false;
		if(DataPureAd.GetBannerPureAdDatas().Count > 0)
		{
			if(pureAdBanner.Init(Instance))
			{
				isEnablePureBanner = true;
			}
		}
		GameCtrl.Data gameData = GameCtrl.GetData();
		// Zero or negative disables footers. The list was just emptied, so SetFooterBannerActive
		// hides every network.
		if (gameData.mEnableAdBunner <= 0)
		{
			SetFooterBannerActive(false);
			return;
		}
		string adstr = gameData.mEnableAdBunner.ToString();
		// One digit is consumed per pass: the first char is read, then Substring(1) drops it. For
		// example, 142 gives [NEND, AMOAD, I_MOBILE] in that order. Digits 0 and 6–9 match no case
		// and are skipped.
		for (char d_c; adstr.Length > 0; adstr = adstr.Substring(d_c.ToString().Length))
		{
			d_c = adstr[0];
			switch (int.Parse(d_c.ToString()))
			{
				case 1:
					// The click handler is only attached on a first load, so reloading does not
					// add a second handler.
					if (!re_load && NendAdHelper.Instance != null)
					{
						NendAdHelper.Instance.footerBanner.AdClicked += (sender, e) => {
							MobileInsightHelper.SendEvent(MobileInsightHelper.EVENT_TYPE.EV_FOOT_BANNER);
						};
						NendAdHelper.Instance.SetIsShowFooterBanner(false);
					}
					mNendIndex = mEnableAdList.Count;
					mEnableAdList.Add((int)eAD_TYPE.NEND);
					break;
				case 2:
					iMobileHelper.StartBannerFooter(0,(int spotNo)=>{});
					iMobileHelper.SetVisible(0, false);
					mEnableAdList.Add((int)eAD_TYPE.I_MOBILE);
					break;
				case 3:
					// Digit 3 counts only if the pure-ad banner has data and its Init succeeded.
					if(isEnablePureBanner)
					{
						mEnableAdList.Add((int)eAD_TYPE.PURE_AD);
					}
					break;

				case 4:

					if (!re_load)
					{
						AmoadHelper.Init();
					}

					AmoadHelper.StartBannerFooter(0);
					AmoadHelper.SetVisible(0, false);
					mEnableAdList.Add((int)eAD_TYPE.AMOAD);
					break;
				case 5:
					break;
			}
		}
			
		// A wait of zero lets the first Update after Init switch to a banner at once.
		mUpdateTime = 0;
		mIsInitialized = true;

		// Two or more entries rotate through Update. One entry is shown directly. An empty list
		// hides everything.
		if (mEnableAdList.Count >= 2)
		{
			mIsEnableBanner = true; 
		}
		else
		{
            SetFooterBannerActive(true, mEnableAdList.Count > 0 ? (eAD_TYPE)mEnableAdList[mEnableAdIndex] : eAD_TYPE.UNKNOWN);
		}
	}

	public void SetFooterBannerActive(bool isActive, eAD_TYPE type = eAD_TYPE.UNKNOWN)
	{
		// Showing is refused before Init or with an empty list, so every footer is hidden instead.
		if (mIsInitialized == false ||  mEnableAdList.Count <= 0)
		{
			isActive = false;
		}

		if (isActive)
		{
			// UNKNOWN means the network at the current rotation index.
			if (type == eAD_TYPE.UNKNOWN)
			{
				type = (eAD_TYPE)mEnableAdList[mEnableAdIndex];
			}

			// Each network is made visible only if it is the chosen type, so at most one footer
			// shows at a time.
			SetFooterPureAdBannerActive(type == eAD_TYPE.PURE_AD);
			if(NendAdHelper.Instance)
			{
				NendAdHelper.Instance.SetIsShowFooterBanner(type == eAD_TYPE.NEND);
			}
			iMobileHelper.SetVisible(0, type == eAD_TYPE.I_MOBILE);
			AmoadHelper.SetVisible(0, type == eAD_TYPE.AMOAD); 
		}
		else
		{
	        SetFooterPureAdBannerActive(false);
			if(NendAdHelper.Instance)
			{
				NendAdHelper.Instance.SetIsShowFooterBanner(false);
			}
			iMobileHelper.SetVisible(0, false);
            AmoadHelper.SetVisible(0, false);
        }

		// Only rotating setups change the flag: hiding stops Update's rotation, and showing
		// resumes it.
		if (mEnableAdList.Count >= 2)
		{
			mIsEnableBanner = isActive;
		}

	}

	public void SetFooterPureAdBannerActive(bool isActive)
	{
		pureAdBanner.gameObject.SetActive(isActive);
		pureAdBanner.SetIsActive(isActive);
	}
	
	public NendUnityPlugin.AD.NendAdBanner SetAppEndBanner(bool is_enbale)
	{
		
		// Returns the NEND app-end banner when showing it; returns null when hiding it or before
		// Init.
		if (mIsInitialized == false)
		{
			return null;
		}

		if (is_enbale)
		{
			return NendAdHelper.Instance.ShowAppEndBanner();
		}

		NendAdHelper.Instance.HideAppEndBanner();
		return null;
	}

	public void ShowPopupAdBanner(Constants.ePopupBannerId id, Constants.eAdNendId iosId, Constants.eAdNendId androidId)
	{
		if (!mIsInitialized)
		{
			return;
		}

		if(SceneManager.Search().IsTutorialMode())
		{
			return;
		}

		//	表示可能時刻を過ぎている
		double interval = StaticDataLoader.GetAdNendIntervalByPopupBannerId(id);
		// A negative interval means this popup banner never shows.
		if(interval < 0)
		{
			return;
		}
		DateTime lastDateTime = globalObject.cacheSave.GetPopupBannerTimes((int)id);
		// Throttle: the popup opens only once interval seconds have passed since the saved time.
		// For example, with 3600 and a last showing at 10:00, it is skipped at 10:30 and opens at
		// 11:01. The new time is stored before the popup opens.
		if(lastDateTime.AddSeconds(interval) < GameCtrl.GetNowDateTime())
		{
			globalObject.cacheSave.SetPopupBannerTimes(GameCtrl.GetNowDateTime() , (int)id);
			GameObject popup = Resources.Load<PopupAdBanner>("Panels/PopupAdBanner").OpenByChildAndGetInstance();
			PopupAdBanner popup_adbanner = popup.GetComponent<PopupAdBanner>();
			popup_adbanner.Init(iosId, androidId);
		}
	}

	public bool IsDispPureAdBanner()
	{
		return mDispPureAdBanner;
	}

	
	/// <summary> 
	/// 更新 
	/// </summary> 
	private void Update()
	{		
		 
		if (mIsEnableBanner == false || mIsInitialized == false)
		{
			return;
		}

		if(mTimerStop)
		{
			return;
		}
		
		// Waits mUpdateTime seconds since the last switch. mUpdateTime is then reset to the
		// display time of the network just shown.
		if ((DateTime.Now - mStartTime).TotalSeconds < mUpdateTime)
		{
			return;
		}

		mStartTime = DateTime.Now;
		switch (mEnableAdList[mEnableAdIndex])
		{
			case (int)eAD_TYPE.NEND:
				SetFooterBannerActive(true, BannerManager.eAD_TYPE.NEND);
				mUpdateTime = GameCtrl.GetData().mAdFooterBanner.mNendDisptime;
				break;
			case (int)eAD_TYPE.I_MOBILE:
				SetFooterBannerActive(true, BannerManager.eAD_TYPE.I_MOBILE);
				mUpdateTime = GameCtrl.GetData().mAdFooterBanner.mIMobileDisptime;
				break;
			case (int)eAD_TYPE.PURE_AD:
				SetFooterBannerActive(true, BannerManager.eAD_TYPE.PURE_AD);
				mUpdateTime = GameCtrl.GetData().mAdFooterBanner.mPureAdDisptime;
				break;
			case (int)eAD_TYPE.AMOAD:
				SetFooterBannerActive(true, BannerManager.eAD_TYPE.AMOAD);
				mUpdateTime = GameCtrl.GetData().mAdFooterBanner.mAmoadDisptime;
				break;
			// ADMOB and unknown entries show nothing and keep the previous wait, but the index
			// still advances.
			case (int)eAD_TYPE.ADMOB:
				break;

			default:
				break;
		}
		// Wraps around. With [NEND, I_MOBILE], the indexes run 0, 1, 0.
		mEnableAdIndex++;
		if (mEnableAdIndex >= mEnableAdList.Count)
		{
			mEnableAdIndex = 0;
		}
	}

	private TimeSpan mSaveTime;
	private bool mTimerStop = false;
	public void OnMoviePlay(bool on)
	{
		if(on)
		{
			// Saves the elapsed time so it can be restored when the movie ends.
			mSaveTime = DateTime.Now - mStartTime;
			mTimerStop = true;

			// If NEND is not already playing, NEND is shown and the index moves to the entry after
			// it, so rotation picks up from NEND.
			if(!NendAdHelper.Instance.isPlaying)
			{
				SetFooterBannerActive(true, BannerManager.eAD_TYPE.NEND);
				mEnableAdIndex = mNendIndex;
				mEnableAdIndex++;
				if (mEnableAdIndex >= mEnableAdList.Count)
				{
					mEnableAdIndex = 0;
				}
			}
		}
		else
		{
			// Moves the start back by the saved elapsed time. If 20 s had passed at the pause, the
			// current banner resumes with 20 s already counted.
			mStartTime = DateTime.Now.Subtract(mSaveTime);
			mTimerStop = false;
		}
	}
	
	public static void ReloadAbData()
	{
		if(Instance == null)
		{
			return;
		}

		// Acts only while rotation is active, so a single-banner setup is left untouched.
		if(mIsEnableBanner == false)
		{
			return;
		}

		mIsEnableBanner = false;

		if(Instance.pureAdBanner != null)
		{
			Instance.pureAdBanner.ReloadAbData();
		}
		Instance.SetFooterBannerActive(false);
	}
} 
