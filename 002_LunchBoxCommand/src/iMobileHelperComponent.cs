/*
 * Drives one i-mobile ad spot for iMobileHelper. Init stores the spot data and size. Unity's Start
 * then registers this object's name as the SDK observer, starts the spot and shows it at the
 * stored position. It keeps the returned view ID for later visibility changes. The show, click and
 * fail notifications are handled by the private methods below, which update isShow and forward to
 * the callbacks.
 */
using UnityEngine;

public class iMobileHelperComponent : MonoBehaviour
{
    private iMobileHelper.AdInfo info;
    [SerializeField]
    private int x;
    [SerializeField]
    private int y;
    [SerializeField]
    private int w;
    [SerializeField]
    private int h;
    /// <summary>
    /// This stays 0 until Start stores the SDK's show result. SetVisible passes it back, so
    /// visibility changes depend on Start having run.
    /// </summary>
    [SerializeField]
    private int adViewId;
    


    private int spotNo;
    private iMobileHelper.OnAdClickDelegate adClickCallback;
    private bool isShow;
    private iMobileHelper.OnAdShowDelegate adShowCallback;

    public bool IsShow()
    {
        return isShow;
    }

    public void SetShowCallback(iMobileHelper.OnAdShowDelegate callback)
    {
        adShowCallback = callback;
    }

    public void Init(int spotNo, iMobileHelper.AdInfo info, int x, int y,
                     iMobileHelper.OnAdClickDelegate callback)
    {
        this.info = info;
        this.x = x;
        this.y = y;
        Vector2 size = iMobileHelper.GetSize(info.type);
        this.w = (int)size.x;
        this.h = (int)size.y;
        this.spotNo = spotNo;
        isShow = false;

        adClickCallback = callback;
    }

    private void Start()
    {
        IMobileSdkAdsUnityPlugin.addObserver(gameObject.name);

        IMobileSdkAdsUnityPlugin.registerInline(iMobileHelper.IM_PARTNER_ID,
                                                 iMobileHelper.IM_MEDIA_ID,
                                                 info.spotID);
        IMobileSdkAdsUnityPlugin.start(info.spotID);
        adViewId = IMobileSdkAdsUnityPlugin.show(info.spotID, info.type, x, y);
    }

    public void SetVisible(bool visible)
    {
        IMobileSdkAdsUnityPlugin.setVisibility(adViewId, visible);
        if (!visible)
        {
            // isShow turns true only on a show notification, so making the spot visible again
            // leaves it false until the next one arrives.
            isShow = false;
        }
    }

    private void imobileSdkAdsSpotDidClick(string value)
    {
        //画面遷移開始
        if (adClickCallback != null)
        {
            adClickCallback(spotNo);
        }
    }

    private void imobileSdkAdsSpotDidShow(string value)
    {
        isShow = true;
        if (adShowCallback != null)
        {
            adShowCallback(spotNo);
        }
    }

    private void imobileSdkAdsSpotDidFail(string str)
    {
        //取得失敗
        Debug.Log("imobileSdkAdsSpotDidFail(" + spotNo + "): " + str);
    }
}
