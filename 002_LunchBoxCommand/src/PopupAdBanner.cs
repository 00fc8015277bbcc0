/*
 * Shows a popup holding a Nend banner ad and ties the banner's lifetime to the popup. Init fills
 * the labels, creates the banner and registers a back-button handler. It also forces the
 * dispatcher's temporary flag on and remembers the old value. Run shows the banner once the popup
 * turns idle and hides the loading ring when the ad arrives. Every close path goes through
 * CloseBanner, which restores the flag.
 */
using UnityEngine;

public class PopupAdBanner : PopupController
{
    private GameObject mAdLoading = null;
    private bool isTrigger;
    private NendAdHelper.NendAdBannerExt banner;
    private bool bBackKeyEnable;
    private string currentScene;

    private GameObject adLoading
    {
        get
        {
            if(mAdLoading == null)
            {
                mAdLoading = transform.FindChild("TransformObject/AdLoadRing").gameObject;
            }
            return mAdLoading;
        }
    }

    public void Init(Constants.eAdNendId iosId, Constants.eAdNendId androidId)
    {
        currentScene = globalObject.currentSceneName;

        string title = StaticDataLoader.GetCommonTextByKey("banner_popup_title");
        string explain = StaticDataLoader.GetCommonTextByKey("banner_popup_explain");

        transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>().text = title;
        transform.FindChild("TransformObject/ExplainBG/LabelExPlain").GetComponent<UILabel>().text = explain;

        isTrigger = false;
        banner = NendAdHelper.Instance.CreatePopupBanner(iosId, androidId);
        BackButtonDispatcher.Add(new BackButtonDispatcher.BackDelegate(OnBackButton), false);

        bBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;
        BackButtonDispatcher.bTempoTemporarilyEffective = true;
    }

    protected override void Run()
    {
        base.Run();

        // Leaving the scene the popup was opened in tears the banner down, even if the popup
        // itself is still alive.
        if (currentScene != globalObject.currentSceneName)
        {
            //移動先シーンが現シーンと異なったら広告をオフにする
            CloseBanner();
        }

        if (adLoading.activeSelf && banner != null && banner.isReceived)
        {
            //広告が読み込まれていたら消す
            adLoading.SetActive(false);
        }

        //広告の読み込まれるまえに表示させない
        if (!isTrigger && IsIdle())
        {
            // isTrigger makes Show happen at most once, on the first idle frame.
            isTrigger = true;
            if (banner != null)
            {
                banner.banner.Show();
            }
        }
    }

    public void OnCloseButton()
    {
        // Taps are ignored unless the popup is idle. Unlike OnBackButton, this path pops the
        // handler registered in Init.
        if (popupState != ePopupState.IDLE)
        {
            return;
        }
        CloseBanner();
        BackButtonDispatcher.Pop();
        Close();
    }

    public void OnBackButton()
    {
        CloseBanner();
        Close();
    }

    private void OnDestroy()
    {
        CloseBanner();
    }

    private void CloseBanner()
    {
        // The null check makes repeat calls harmless, so OnDestroy after a close does nothing and
        // the back-key flag is restored only once.
        if (banner != null)
        {
            BackButtonDispatcher.bTempoTemporarilyEffective = bBackKeyEnable;
            banner.banner.Destroy();
            banner = null;
        }
    }
}
