using UnityEngine;

/// <summary>
/// 
/// デバッグ機能
/// 
/// </summary>
public class DebugManager : GMonoBehaviour
{
	private UILabel	mEnableAdType;
	private UILabel	mServerTime;
	private UILabel	mClientTime;

	/// <summary>
	/// コンテンツ生成
	/// </summary>
	private GameObject CreateInstance( string prefabName )
	{
		
		// Always returns null, so the test-panel buttons below create nothing.
		return null;
	}
	
	/// <summary>
	/// オープン
	/// </summary>
	public void Open()
	{
	}
	
	/// <summary>
	/// クローズ
	/// </summary>
	public void Close()
	{
		
	}
	
	/// <summary>
	/// Label lookups are cached on first use; the named child must exist or FindChild returns null
	/// and access throws.
	/// </summary>
	private UILabel enableAdType
	{
		get
		{
			if(mEnableAdType == null)
			{
				mEnableAdType = transform.FindChild("EnableAdType").GetComponent<UILabel>();
			}
			return mEnableAdType;
		}
	}
	
	//------------------------------------------------------------------------
	/**
	* @brief	活動開始時
	*/
	//------------------------------------------------------------------------
	private void OnEnable()
	{
	}
	//------------------------------------------------------------------------
	/**
	* @brief	activeフラグがfalseになったとき
	*/
	//------------------------------------------------------------------------
	private void OnDisable()
	{
		//コンテンツを削除
		GameObject container = transform.FindChild("Contents").gameObject;
		// Destroy is deferred to the end of the frame, so childCount stays stable while this loop
		// indexes children.
		for( int i = 0 ; i < container.transform.childCount ; i++ )
		{
			Destroy( container.transform.GetChild(i).gameObject );
		}
	}
	
	/// <summary>
	/// GP増加
	/// </summary>
	public void DebugGP()
	{
	}

	/// <summary>
	/// ゴールデンたまごを増やす
	/// </summary>
	public void DebugAddGoldenEgg()
	{
	}
	
	/// <summary>
	/// ほーむの初めての会話を見たことにする
	/// </summary>
	public void DebugTutorialAllSkip()
	{
	}
 	
	/// <summary>
	/// ほーむTutorialplayをfalseにする
	/// </summary>
	public void DebugTutorialAllInit()
	{
	}

	/// <summary>
	/// 調理の強制終了(20分ダッシュ)
	/// </summary>
	public void DebugCookingFinish()
	{
	}
	
	/// <summary>
	/// 調理の有効時間を0にする
	/// </summary>
	public void DebugCookingLimitOver()
	{
	}
	
	/// <summary>
	/// ずかん解放
	/// </summary>
	public void DebugDictionary()
	{
	}
        
	/// <summary>
	/// 所持アイテムを増やす
	/// </summary>
	public void DebuItemAllGet()
	{
	}
	
	/// <summary>
	/// セリフを解放する
	/// </summary>
		public void DebugSerifGetAll()
	{
	}
	
	/// <summary>
	/// 隠れん坊初期化
	/// </summary>
	public void DebugInitHideSeek()
	{
	}
	/// <summary>
	/// 勲章を全部解放
	/// </summary>
	public void DebugAchieveAllClear()
	{
	}
	
	/// <summary>
	/// デイリーチャレンジリセット
	/// </summary>
	public void DebugDeailyAchieveReset()
	{
	}
	
	/// <summary>
	/// 広告にし玉でエントリー処理
	/// </summary>
	public void AdNisetamaEntry()
	{
	}
	
	/// <summary>
	/// ホームのリフォームテスト
	/// </summary>
	public void DebugHomeReformTest()
	{
		CreateInstance( "DebugHomeReformTest" );
	}
	
	/// <summary>
	/// 調理レシピテスト
	/// </summary>
	public void DebugCookingRecipeTest()
	{
		CreateInstance( "DebugCookingRecipe" );
	}
	
	private UILabel serverTime
	{
		get
		{
			if(mServerTime == null)
			{
				mServerTime= transform.FindChild("ServerTime").GetComponent<UILabel>();
			}
			return mServerTime;
		}
	}
	
	private UILabel clientTime
	{
		get
		{
			if(mClientTime == null)
			{
				mClientTime= transform.FindChild("ClientTime").GetComponent<UILabel>();
			}
			return mClientTime;
		}
	}
	
	void Update()
	{
        // Server time comes from GameCtrl and client time from the device clock, shown side by
        // side each frame to compare them.
        serverTime.text =GDUtillity.ExchangeDateTime2Str(GameCtrl.GetNowDateTime());
        clientTime.text =GDUtillity.ExchangeDateTime2Str(System.DateTime.Now);
	}
}
