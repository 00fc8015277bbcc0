using UnityEngine;
using NendUnityPlugin.AD;
using NendUnityPlugin.Common;

public class NendAdHelper : MonoBehaviour {

	//------------------------------------------------------------------------------

	const string POPUP_BANNER_PATH	= "Ad/NendBanner300x250";
	const string APP_END_PATH		= "Ad/NendAppEndBanner";

	static NendAdHelper mInstance = null;
	public static NendAdHelper Instance {get {return mInstance; } }

	NendAdBanner mFooterBanner;

	//------------------------------------------------------------------------------
	void Awake ()
	{
		mInstance = this;
	}
	
	public static GameObject Setup ()
	{
		return (GameObject)Instantiate(Resources.Load("Ad/NendAdHelper"));
	}
	
	public void Init ()
	{
		footerBanner.Hide();
		

		////////////////////////////////////////////////
		// インタースティシャルの登録とデータ読込
		homeInterstitial.AdClicked += (object sender, NendAdInterstitialClickEventArgs e) => 
		{ 
		};

		homeInterstitial.AdLoaded += (object sender, NendAdInterstitialLoadEventArgs e) => 
		{ 
		};

		homeInterstitial.AdShown += (object sender, NendAdInterstitialShowEventArgs e) => 
		{ 

		};
		
		LoadHomeInterstitial();
	}
	
	
	//------------------------------------------------------------

	public NendAdBanner footerBanner
	{
		get
		{
			if( mFooterBanner == null )
			{
				NendAdBanner nendAdBanner 
					= Resources.Load<NendAdBanner>("Ad/NendFooterBanner");

				s_ad_nend_data.Record dataIos = StaticDataLoader.GetAdNendDataById((int)Constants.eAdNendId.AD_NEND_ID_FOOTER_IOS);
				s_ad_nend_data.Record dataAndroid = StaticDataLoader.GetAdNendDataById((int)Constants.eAdNendId.AD_NEND_ID_FOOTER_ANDROID);

				nendAdBanner.SetAccount(dataIos.api_key, dataIos.spot_id,
				                        dataAndroid.api_key, dataAndroid.spot_id);
			
				var origObj = Resources.Load("Ad/NendFooterBanner");
				GameObject obj =(GameObject)Instantiate(origObj);

				mFooterBanner = obj.GetComponent<NendAdBanner>();
			}


			return mFooterBanner;
		}
	}


	public NendAdInterstitial homeInterstitial
	{
		get
		{
			return NendAdInterstitial.Instance;
		}
	}

	public bool isPlaying = false;
	public void SetIsShowFooterBanner (bool isShow)
	{
		isPlaying = isShow;
		if( isShow == true )
		{
			footerBanner.Show();
			footerBanner.Resume();
		}
		else
		{
			footerBanner.Hide();
		}
	}

	
	s_ad_nend_data.Record mAdHomeInterstitialData = null;
	s_ad_nend_data.Record adHomeInterstitialData
	{
		get
		{
			if( mAdHomeInterstitialData == null )
			{
				int adId ;

				#if UNITY_IOS && !UNITY_EDITOR
				{
					adId =(int) Constants.eAdNendId.AD_NEND_ID_HOME_INTERSTITIAL_IOS;
				}
				#else
				{
					adId = (int)Constants.eAdNendId.AD_NEND_ID_HOME_INTERSTITIAL_ANDROID;
				}
				#endif

				mAdHomeInterstitialData = StaticDataLoader.GetAdNendDataById(adId);
			}

			return mAdHomeInterstitialData;
		}
	}
	public void ShowHomeInterstitial ()
	{
		NendAdInterstitial.Instance.Show(adHomeInterstitialData.spot_id.ToString());

	}
	
	public void LoadHomeInterstitial ()
	{
		NendAdInterstitial.Instance.Load(adHomeInterstitialData.api_key, adHomeInterstitialData.spot_id.ToString());
	}
	

	//------------------------------------------------------------


	NendAdBannerExt mBannerExt;
	public NendAdBannerExt CreatePopupBanner (Constants.eAdNendId iosId , Constants.eAdNendId androidId)
	{
		var origObj = Resources.Load(POPUP_BANNER_PATH);
		NendAdBanner nendAdBanner 
			= Resources.Load<NendAdBanner>(POPUP_BANNER_PATH);

		s_ad_nend_data.Record dataIos = StaticDataLoader.GetAdNendDataById((int)iosId);
		s_ad_nend_data.Record dataAndroid = StaticDataLoader.GetAdNendDataById((int)androidId);
		
		nendAdBanner.SetAccount(dataIos.api_key, dataIos.spot_id,
		                        dataAndroid.api_key, dataAndroid.spot_id);
		
		GameObject obj =(GameObject)Instantiate(origObj);
		
		mBannerExt = new NendAdBannerExt();
		mBannerExt.banner = obj.GetComponent<NendAdBanner>();
		mBannerExt.banner.AdReceived += ReceivePopupBanner;
		return mBannerExt;
	}

	static void ReceivePopupBanner (object sender, System.EventArgs e)
	{

	}

	public NendAdBanner ShowAppEndBanner ()
	{
		/* すでに終了バナーを表示してた */
		HideAppEndBanner();

		var origObj = Resources.Load(APP_END_PATH);
		NendAdBanner nendAdBanner 
			= Resources.Load<NendAdBanner>(APP_END_PATH);
		
		s_ad_nend_data.Record dataIos = StaticDataLoader.GetAdNendDataById((int)Constants.eAdNendId.AD_NEND_ID_APPLICATION_QUIT_ANDROID);
		s_ad_nend_data.Record dataAndroid = StaticDataLoader.GetAdNendDataById((int)Constants.eAdNendId.AD_NEND_ID_FOOTER_ANDROID);
		
		nendAdBanner.SetAccount(dataIos.api_key, dataIos.spot_id,
		                        dataAndroid.api_key, dataAndroid.spot_id);
		
		GameObject obj =(GameObject)Instantiate(origObj);
		mAppEndBanner = obj.GetComponent<NendAdBanner>();

		mAppEndBanner.Show();

		return mAppEndBanner;
	}

	public void HideAppEndBanner()
	{
		if( mAppEndBanner != null )
		{
			mAppEndBanner.Destroy();
			mAppEndBanner = null;
		}
	}
	
	//------------------------------------------------------------
	
	public class NendAdBannerExt
	{
		public NendAdBanner banner;
		public bool isReceived = false;
		public int nendId;
		public double intervalSecond = 0.0;
	}
	
	//------------------------------------------------------------

	NendAdBanner mAppEndBanner;
}
