using System.Collections.Generic;
using UnityEngine;

//! ABダウンロード管理クラス.
//クリアースかどうかで状態を見る
public class ABDownloadManager : MonoBehaviour
{
	//const parameter
	private const float PROGRESS_BAR_MAX_WIDHT = 495.0f; // progress_barの最大値

    private const float DEFALT_WIETH = 65 ;

	//public class
	public class ABVersion
	{
		public string mAbName			= string.Empty;
		public int mVersion				= 0;
		public string mHashCodeAndroid	= string.Empty;
		public string mHashCodeiOS		= string.Empty;
		public string mDlFolderPath		= string.Empty;
		public int mIsNoStartUpDL		= 0;
	}

	//private class
	enum eState
	{
		IDLE = 0,
		SETUP_AB_LOADER, // ABLoader用の状態
		SETUP_AB_LOADER_WAIT,
		DOWNLOAD_AB,     // ABダウンロード用の状態
		DOWNLOAD_AB_WAIT,
		FINISH,
		STANDBY,
		COMPLETE,
	}

    //private variable
    List<UISprite> mTotalDownloadFileCount;     //合計数

    List<UISprite> mFinishedDownloadFileCount;  //現在のダウンロード数
    private eState state = eState.IDLE;

    private List<ABVersion> needUpdateABList = new List<ABVersion>();

    private ABVersion[] abVersionDatas;
	private ABVersion targetAB = null;
	private int finishedDownloadFileCount = 0;
	private float downloadProgress = 0f;
	private bool IsDownAbSuccess = true;

    private int mNeedTotalABFileCount = 0;

    private int mKeepDownloadCount = -1;

    //cache object
    [SerializeField]
    private GameObject countSpriteParent = null;

    [SerializeField]
    private GameObject separatorObj = null;

    [SerializeField]
    private UISprite progressBarSprite = null;

    [SerializeField]
    private UISprite progressBarFrameSprite = null;

    [SerializeField]
    private GameObject LoadAnimation = null;

    //finishした後も一定時間画面を見せておく用
    private float mCurrTime = 0.0f;
    private float mFinishWaitTime = 2.0f;

    //public function
    public void StartDownload(ABVersion[] _abVersionDatas)
    {
        IsDownAbSuccess = true;

        // With a null or empty list the run goes straight to STANDBY, so IsFinishDownload turns
        // true without any download state being reset.
        if (_abVersionDatas == null || _abVersionDatas.Length <= 0)
        {
            ChangeState(eState.STANDBY);
            return;
        }

        finishedDownloadFileCount = 0;
        downloadProgress = 0f;
        abVersionDatas = _abVersionDatas;
        mTotalDownloadFileCount = new List<UISprite>();
        mFinishedDownloadFileCount = new List<UISprite>();
        needUpdateABList = new List<ABVersion>();

        // Clears digit sprites left from an earlier run. The new lists start empty to match.
        for (int i = 0; i < countSpriteParent.transform.childCount; ++i)
        {
            GameObject.Destroy(countSpriteParent.transform.GetChild(i).gameObject);
        }

        // ABLoaderの設定を開始
        ChangeState(eState.SETUP_AB_LOADER);
    }

	public bool IsFinishDownload()
	{
		return state == eState.COMPLETE;
	}

	public bool IsSuccessDownload()
	{
		return this.IsDownAbSuccess;
	}

	/// <summary>
	/// True if any listed pack/version is missing locally. A null array throws.
	/// </summary>
	public bool IsCheckAbUpdate(ABVersion[] _abVersionDatas)
	{
		foreach (ABVersion abVersion in _abVersionDatas) {

			if (!ABLoader.IsExist (abVersion.mAbName, abVersion.mVersion)) {
				return true;
			}
		}

		return false;
	}

	public bool RequestDownloadAB(ABVersion targetAB, ABLoader.OnCompleteDownload on_complete_download = null)
	{
		// Copies the base URL into a new string before appending the folder path.
		string dl_url = new string (GameCtrl.GetAbDlUrl ().ToCharArray ());
		if (string.IsNullOrEmpty (targetAB.mDlFolderPath) == false) {
			dl_url += targetAB.mDlFolderPath + "/";
		}
		ABLoader.SetAbDownLoadUrl (dl_url);

		// Passes the hash that matches the build platform.
		string hash_code = targetAB.mHashCodeAndroid;
#if UNITY_IOS || UNITY_IPHONE
		hash_code = targetAB.mHashCodeiOS;
#endif
		return ABLoader.ReqDownload (targetAB.mAbName, targetAB.mVersion, hash_code, on_complete_download);
	}

    private void hideScene()
    {
        // 各Objにアクセスする可能性があるのでチェック
        if (countSpriteParent)
        {
            countSpriteParent.SetActive(false);
        }
        if (separatorObj)
        {
            separatorObj.SetActive(false);
        }
        if (progressBarSprite)
        {
            progressBarSprite.gameObject.SetActive(false);
        }
        if (progressBarFrameSprite)
        {
            progressBarFrameSprite.gameObject.SetActive(false);
        }
        if (LoadAnimation) {
            LoadAnimation.gameObject.SetActive (false);
        }
    }

    //unity event
    void Awake()
    {
        hideScene();
    }

    void Update()
    {
        switch (state)
        {
            case eState.IDLE: UpdateIdle(); break;
            case eState.SETUP_AB_LOADER: SetupABLoader(); break;
            case eState.SETUP_AB_LOADER_WAIT: SetupABLoaderWait(); break;
            case eState.DOWNLOAD_AB: DownLoadAB(); break;
            case eState.DOWNLOAD_AB_WAIT: DownLoadABWait(); break;
            case eState.FINISH: UpdateFinish(); break;
            case eState.STANDBY: UpdateStandby(); break;
            case eState.COMPLETE: UpdateComplete(); break;
            default:
                {
                    Debug.LogWarning("ABDownloadManager/state => " + state + " ： 定義されていないステートですよ");
                    ChangeState(eState.STANDBY);
                    break;
                }
        }
    }

    //private function
    private void UpdateIdle()
    {
    }

    private void SetupABLoader()
    {
        ChangeState(eState.SETUP_AB_LOADER_WAIT);
    }

    private void SetupABLoaderWait()
    {
        // Waits across frames until the loader is ready. Only then can IsExist give a valid
        // answer.
        if (!ABLoader.IsReady())
            return;

        foreach (var abVersion in abVersionDatas)
        {
            if (ABLoader.IsExist(abVersion.mAbName, abVersion.mVersion))
                continue;

            needUpdateABList.Add(abVersion);
        }

        if (needUpdateABList.Count <= 0)
        {
            ChangeState(eState.STANDBY);
            return;
        }

        // The state is set before the UI is shown, so the first request goes out on the next
        // Update.
        ChangeState(eState.DOWNLOAD_AB);

        if (countSpriteParent != null) {

            if (needUpdateABList.Count > 0)
            {
                countSpriteParent.SetActive(true);
            }

            // 各Objにアクセスする可能性があるのでチェック
            if (separatorObj != null)
            {
                if (needUpdateABList.Count > 0)
                    separatorObj.SetActive(true);
            }

            // ダウンロード合計数を更新
            mNeedTotalABFileCount = needUpdateABList.Count;
            SetFinishDownloadCount(0, true);
        }

        if (LoadAnimation != null)
        {
            // アニメーション
            LoadAnimation.SetActive(true);
        }
    }

    private void DownLoadAB()
    {
        if (needUpdateABList.Count <= 0)
        {
            ChangeState(eState.STANDBY);
            return;
        }

        targetAB = needUpdateABList[0];
        RequestDownloadAB(targetAB);

        ChangeState(eState.DOWNLOAD_AB_WAIT);

        if (progressBarFrameSprite != null) {
            progressBarFrameSprite.gameObject.SetActive(true);
        }
    }

    private void DownLoadABWait()
    {
        if (progressBarSprite != null)
        {
			downloadProgress = ABLoader.GetProgressDownload(targetAB.mAbName);
            if (downloadProgress > 0)
            {
                // 0%以上で表示するように
                progressBarSprite.gameObject.SetActive(true);
            }

            //残りのデータ容量から割合を出す
            int progressValue = (int)((finishedDownloadFileCount + downloadProgress) * 100f / (float)mNeedTotalABFileCount);
            // 次の測定値が上行ってしまった時は、直前の値にしておく
            int prevValue = (int)((finishedDownloadFileCount + 1) * 100f / (float)mNeedTotalABFileCount);
            // Caps the value at the percent for the current pack fully done, so a progress reading
            // above 1 cannot run ahead. With 4 packs and 1 done, the cap is 50.
            if (progressValue > prevValue)
            {
                progressValue = prevValue;
            }
            SetFinishDownloadCount(progressValue);

            //0~500の間でプログレスバーの見た目を変える
            int progressBarWidth = (int)(PROGRESS_BAR_MAX_WIDHT * downloadProgress);
            // Bar width shows only the current pack's progress, scaled from 0 to
            // PROGRESS_BAR_MAX_WIDHT.
            progressBarSprite.width = progressBarWidth;
        }

        if (!ABLoader.IsDoneDownload(targetAB.mAbName))
            return;

        if (ABLoader.IsSuccessDownload(targetAB.mAbName))
        {
            finishedDownloadFileCount++;
            if (countSpriteParent != null)
            {
                // Recomputed from whole packs after a success, so the final pack lands on exactly
                // 100.
                int progressValue = (int)((float)finishedDownloadFileCount * 100f / mNeedTotalABFileCount);
                SetFinishDownloadCount(progressValue);
            }
            // Removes the pack before checking what is left. needUpdateABList[0] is always the
            // pack in flight.
            needUpdateABList.Remove(targetAB);
            ABLoader.FinishDownload(targetAB.mAbName);

            if (needUpdateABList.Count <= 0)
            {
                // Finish
                mCurrTime = 0;
                ChangeState(eState.FINISH);
            }
            else
            {
                if (progressBarSprite != null) {
                    progressBarSprite.gameObject.SetActive(false);
                }

                targetAB = needUpdateABList[0];
                ChangeState(eState.DOWNLOAD_AB);
            }
        }
        else
        {
             // A failed pack is still released through FinishDownload. The run then stops at the
             // first failure with IsSuccessDownload false, and the remaining packs are not tried.
             ABLoader.FinishDownload(targetAB.mAbName);
             IsDownAbSuccess = false;
            // エラーが発生した場合は処理を中断させる
            ChangeState(eState.STANDBY);
        }
    }

    private void UpdateFinish()
    {
        // 一定時間待つ
        if (mCurrTime >= mFinishWaitTime) {
            IsDownAbSuccess = true;
            ChangeState(eState.STANDBY);
        }

        mCurrTime += Time.deltaTime ;
    }

	private void UpdateStandby()
	{
		ChangeState (eState.COMPLETE);
	}

	private void UpdateComplete()
	{

	}

    private void ChangeState(eState newState)
    {
        state = newState;

        // Entering STANDBY hides the UI. UpdateStandby then moves on to COMPLETE one frame later.
        switch (state)
        {
            case eState.STANDBY:    OnFinishDownload(); break;
        }
    }

    private void OnFinishDownload()
    {
        hideScene();
    }

    /// <summary>
    /// ダウンロード合計数を更新
    /// </summary>
    /// <param name="total_down_count">Total_down_count.</param>
    private void SetTotalDownloadCount(int total_down_count)
    {
        if (total_down_count <= 0)
            return;

        var numText = total_down_count.ToString();

        for (int i = mTotalDownloadFileCount.Count; i < numText.Length; ++i)
        {
            var obj = Instantiate(Resources.Load("AssetBundle/AbCountSprite")) as GameObject;
            obj.transform.parent = countSpriteParent.transform;
            obj.transform.localScale = Vector3.one;
            // Total-count digits grow to the right of the separator, one DEFALT_WIETH step per
            // digit.
            obj.transform.localPosition = new Vector3(DEFALT_WIETH * (i + 1), 0, 0);
            mTotalDownloadFileCount.Add(obj.transform.FindChild("Sprite").GetComponent<UISprite>());
        }

        for (int i = 0; i < numText.Length; ++i)
        {
            mTotalDownloadFileCount[i].spriteName = "Number" + numText[i];
        }
    }

    /// <summary>
    /// ダウンロード完了数を更新
    /// </summary>
    /// <param name="finish_down_count">Finish_down_count.</param>
    private void SetFinishDownloadCount(int finish_down_count, bool is_reset = false)
    {
        // ロード開始時だけリセットをかける
        if (is_reset)
            mKeepDownloadCount = -1;

        // Only increases are drawn. A lower value is ignored, so the counter never steps backward
        // between frames. A reset sets the floor to -1, so 0 is drawn at the start of a run.
        if (finish_down_count <= mKeepDownloadCount)
            return;

        mKeepDownloadCount = finish_down_count;

        var numText = finish_down_count.ToString();

        // Sprites are only added, never removed, so after showing 100 there are three digit slots.
        // A later shorter value would leave old digits showing. The run is reset by StartDownload
        // destroying the children.
        for (int i = mFinishedDownloadFileCount.Count; i < numText.Length; ++i)
        {
            var obj = Instantiate(Resources.Load("AssetBundle/AbCountSprite")) as GameObject;
            obj.transform.parent = countSpriteParent.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(-(DEFALT_WIETH * (i + 1)), 0, 0);
            mFinishedDownloadFileCount.Add(obj.transform.FindChild("Sprite").GetComponent<UISprite>());
        }

        for (int i = 1; i <= numText.Length; ++i)
        {
            // Digits are written from the last character backward, because the finished-count
            // sprites are placed at negative x offsets. The ones digit sits nearest the separator.
            mFinishedDownloadFileCount[i - 1].spriteName = "Number" + numText[numText.Length - i];
        }
    }
}
