/*
 * Manages i-mobile ad spots from static state under one root GameObject. Init computes a logical
 * screen size from the Android display density and creates that root. Start then adds one child
 * per spot, named from the spot number and carrying an iMobileHelperComponent that talks to the
 * SDK. Later calls find that child by name to show, hide, query or delete it. Positions are worked
 * out in logical units from the spot's ad size and an alignment.
 */
using UnityEngine;

public class iMobileHelper
{
    /// <summary>
    /// Values 0 to 2 are the spotNo indices into adInfo, in the same order.
    /// </summary>
    public enum eSPOT_ID
    {
        BANNER,
        INTERSTITIAL,
        APP_QUIT
    }

    public delegate void OnAdClickDelegate(int spotNo);
    public delegate void OnAdShowDelegate(int spotNo);

    /// <summary>
    /// Each entry keeps one spot ID string and an ad type. spotNo indexes this array directly, so
    /// values outside 0 to 2 throw.
    /// </summary>
    private static AdInfo[] adInfo = new AdInfo[]
    {
        new AdInfo("YOUR_BANNER_ANDROID_SPOT_ID", "YOUR_BANNER_IOS_SPOT_ID", IMobileSdkAdsUnityPlugin.AdType.BANNER_SP),
        new AdInfo("YOUR_INTERSTITIAL_ANDROID_SPOT_ID", "YOUR_INTERSTITIAL_IOS_SPOT_ID", IMobileSdkAdsUnityPlugin.AdType.INTERSTITIAL_SP),
        new AdInfo("YOUR_APP_QUIT_ANDROID_SPOT_ID", "YOUR_INTERSTITIAL_IOS_SPOT_ID", IMobileSdkAdsUnityPlugin.AdType.INTERSTITIAL_SP),
    };

    public const string IM_PARTNER_ID = "YOUR_IMOBILE_PARTNER_ID";
    public const string IM_MEDIA_ID = "YOUR_IMOBILE_MEDIA_ID";
    private const string I_MOBILE_HELPER_NAME = "iMobileHelper";
    private const string I_MOBILE_HELPER_LISTENER_NAME = "iMobileHelper_Listener";

    /// <summary>
    /// Created by Init; each per-spot listener is parented here so Find can locate it by name.
    /// </summary>
    private static GameObject helperObject;

    public static float screenScaleX = 1;
    public static float screenScaleY = 1;
    /// <summary>
    /// Screen pixels divided by density; for example, 1080 by 1920 pixels at density 3 gives 360 by
    /// 640.
    /// </summary>
    public static Vector2 logicalScreenSize;

    private static bool initialized = false;

    protected iMobileHelper()
    {
    }

    private static string CreateGameObjectName(int spotNo)
    {
        return I_MOBILE_HELPER_LISTENER_NAME + spotNo;
    }

    public static bool IsInitialized()
    {
        return initialized;
    }

    public static void Init()
    {
        if (initialized)
        {
            return;
        }

        // テストモード
        IMobileSdkAdsUnityPlugin.setTestMode(false);

        helperObject = new GameObject(I_MOBILE_HELPER_NAME);

        screenScaleX = DisplayMetricsAndroid.Density;
        screenScaleY = DisplayMetricsAndroid.Density;

        logicalScreenSize = new Vector2(Screen.width / screenScaleX, Screen.height / screenScaleY);

        // 縦画面の時は、画面の縦横をそろえる
        if (Screen.orientation == ScreenOrientation.Portrait ||
            Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            // Example: portrait with 640 by 360 becomes 360 by 640.
            if (logicalScreenSize.x > logicalScreenSize.y)
            {
                logicalScreenSize = new Vector2(logicalScreenSize.y, logicalScreenSize.x);
                float temp = screenScaleX;
                screenScaleX = screenScaleY;
                screenScaleX = temp;
            }
        }
        else
        {
            // 横画面の時は逆
            if (logicalScreenSize.x < logicalScreenSize.y)
            {
                // Landscape does the opposite: 360 by 640 becomes 640 by 360.
                logicalScreenSize = new Vector2(logicalScreenSize.y, logicalScreenSize.x);
                float temp = screenScaleX;
                screenScaleX = screenScaleY;
                screenScaleX = temp;
            }
        }

        initialized = true;
    }

    public static void Start(int spotNo, IMobileSdkAdsUnityPlugin.AdAlignPosition x,
        IMobileSdkAdsUnityPlugin.AdValignPosition y, OnAdClickDelegate callback = null)
    {
        // The float position from GetPos is truncated to int before the spot is created.
        Vector2 pos = GetPos(adInfo[spotNo].type, x, y);
        Start(spotNo, (int)pos.x, (int)pos.y, callback);
    }

    public static void Start(int spotNo, int x, int y, OnAdClickDelegate callback = null)
    {
        if (!initialized) { return; }
        string gameObjectName = CreateGameObjectName(spotNo);
        // A listener that already exists is only made visible again; its position and click
        // callback stay as first set.
        if (helperObject.transform.Find(gameObjectName) != null)
        {
            SetVisible(spotNo, true);
            return;
        }
        GameObject adListener = new GameObject(gameObjectName);
        adListener.transform.parent = helperObject.transform;
        // Init runs right after AddComponent, before Unity calls the component's Start, so the
        // spot data is in place when it registers with the SDK.
        iMobileHelperComponent adComponent = adListener.AddComponent<iMobileHelperComponent>();
        adComponent.Init(spotNo, adInfo[spotNo], x, y, callback);
    }

    public static void Delete(int spotNo)
    {
        // The spot is hidden first, then its listener is destroyed; a missing listener only logs
        // an error.
        SetVisible(spotNo, false);
        string gameObjectName = CreateGameObjectName(spotNo);
        Transform go = helperObject.transform.Find(gameObjectName);
        if (go != null)
        {
            // Destroy takes effect at the end of the frame. A Start for the same spot in this
            // frame still finds the old child and only re-shows it.
            GameObject.Destroy(go.gameObject);
        }
        else
        {
            Debug.LogError("iMobileHelper: Delete失敗.");
        }
    }

    public static void SetShowCallback(int spotNo, OnAdShowDelegate callback)
    {
        if (!initialized) { return; }
        string gameObjectName = CreateGameObjectName(spotNo);
        Transform go = helperObject.transform.Find(gameObjectName);
        if (go != null)
        {
            iMobileHelperComponent adComponent = go.gameObject.GetComponent<iMobileHelperComponent>();
            if (adComponent != null)
            {
                adComponent.SetShowCallback(callback);
                return;
            }
        }
        // Reached when no listener or component exists for the spot; the callback is dropped.
        Debug.LogError("iMobileHelper: Showコールバックの設定に失敗.");
    }

    public static bool IsShow(int spotNo)
    {
        if (!initialized) { return false; }
        string gameObjectName = CreateGameObjectName(spotNo);
        Transform go = helperObject.transform.Find(gameObjectName);
        if (go != null)
        {
            iMobileHelperComponent adComponent = go.gameObject.GetComponent<iMobileHelperComponent>();
            if (adComponent != null)
            {
                return adComponent.IsShow();
            }
        }
        // A missing listener logs an error and reports false, the same as not shown.
        Debug.LogError("iMobileHelper: Showステータスの取得に失敗.");
        return false;
    }

    // バナー：下（フッター）に移動
    public static void StartBannerFooter(int spotNo, OnAdClickDelegate callback = null)
    {
        Start(spotNo, IMobileSdkAdsUnityPlugin.AdAlignPosition.Center,
            IMobileSdkAdsUnityPlugin.AdValignPosition.Bottom, callback);
    }

    // インタースティシャル：センターに移動
    public static void StartInterstitialCenter(int spotNo, OnAdClickDelegate callback = null)
    {
        Start(spotNo, IMobileSdkAdsUnityPlugin.AdAlignPosition.Center,
            IMobileSdkAdsUnityPlugin.AdValignPosition.Center, callback);
    }

    public static void SetVisible(int spotNo, bool visible)
    {
        if (!initialized) { return; }

        string gameObjectName = CreateGameObjectName(spotNo);
        Transform go = helperObject.transform.Find(gameObjectName);

        // Hiding or showing a spot that was never started does nothing.
        if (go == null)
        {
            return;
        }

        go.gameObject.GetComponent<iMobileHelperComponent>().SetVisible(visible);
    }

    public static Vector2 GetSize(IMobileSdkAdsUnityPlugin.AdType type)
    {
        // Sizes are in logical units. An unsupported type logs an error and returns zero, which
        // then positions the ad as if it had no size.
        Vector2 size = Vector2.zero;
        switch (type)
        {
            case IMobileSdkAdsUnityPlugin.AdType.BANNER_SP:
                size = new Vector2(320, 50);
                break;
            case IMobileSdkAdsUnityPlugin.AdType.BANNER_SP_LARGE:
                size = new Vector2(320, 100);
                break;
            case IMobileSdkAdsUnityPlugin.AdType.INTERSTITIAL_SP:
                size = new Vector2(300, 250);
                break;
            default:
                Debug.LogError("対応していない形式です");
                break;
        }
        return size;
    }

    public static Vector2 GetPos(IMobileSdkAdsUnityPlugin.AdType type,
                                IMobileSdkAdsUnityPlugin.AdAlignPosition x,
                                IMobileSdkAdsUnityPlugin.AdValignPosition y)
    {
        Vector2 pos = Vector2.zero;

        Vector2 size = GetSize(type);

        switch (x)
        {
            case IMobileSdkAdsUnityPlugin.AdAlignPosition.Left:
                pos.x = 0;
                break;
            case IMobileSdkAdsUnityPlugin.AdAlignPosition.Center:
                // The cast applies before the division, so odd gaps round down: logical width 361
                // minus 320 gives 41, and 41 / 2 gives 20.
                pos.x = (int)(logicalScreenSize.x - size.x) / 2;
                break;
            case IMobileSdkAdsUnityPlugin.AdAlignPosition.Right:
                pos.x = logicalScreenSize.x - size.x;
                break;
        }

        switch (y)
        {
            case IMobileSdkAdsUnityPlugin.AdValignPosition.Top:
                pos.y = 0;
                break;
            case IMobileSdkAdsUnityPlugin.AdValignPosition.Center:
                pos.y = (int)(logicalScreenSize.y - size.y) / 2;
                break;
            case IMobileSdkAdsUnityPlugin.AdValignPosition.Bottom:
                // Bottom uses the full gap; for example, 640 minus 50 places a 320 by 50 banner at
                // y 590.
                pos.y = logicalScreenSize.y - size.y;
                break;
        }

        return pos;
    }

    public struct AdInfo
    {
        public string spotID;
        public IMobileSdkAdsUnityPlugin.AdType type;

        public AdInfo(string androidSpotID, string iOSSpotID, IMobileSdkAdsUnityPlugin.AdType _type)
        {
            spotID = androidSpotID;
            type = _type;
        }
    }
}
