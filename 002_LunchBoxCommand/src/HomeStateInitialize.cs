/*
 * Sets up the home screen when the home state starts. Init reserves announcements, rebuilds
 * cookware data and shows unlocked features, then either opens a pending tutorial scene or places
 * the table egg. Outside tutorial mode it attaches event decorations, reform parts and the
 * hide-and-seek event. It then runs a server chain: hide-and-seek report, client achievement sync,
 * version check, and an announce step that may show an interstitial ad before the info or announce
 * popups. Each server step blocks input while it waits and retries through a popup on failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// [S0100 ホーム状態] - ホーム：初期化（S0101）.
/// </summary>
public class HomeStateInitialize : HomeStateObjectBase
{
	/// <summary>
	/// リフォームのデフォルトID.
	/// </summary>
	public static readonly int DEFAULT_REFORM_ID = 1;
#region Editor

	/// <summary>左スクロールボタン.</summary>
	[SerializeField]
	GameObject HomeScrollButtonLeft;

	/// <summary>右スクロールボタン.</summary>
	[SerializeField]
	GameObject HomeScrollButtonRight;

	/// <summary>ホーム画面置物のたまご.</summary>
	[SerializeField]
	GameEggTable gameEggTable;

	/// <summary>ねっぱん図鑑.</summary>
	[SerializeField]
	GameObject buttonDictionary;

	/// <summary>アイテムたまごボタン.</summary>
	[SerializeField]
	GameObject buttonLunchBox;

	/// <summary>シーンが終わったら次に遷移する状態.</summary>
	[SerializeField]
	eHOME_STATE StartHomeScene;

	/// <summary>レベルアップポップアップ.</summary>
	[SerializeField]
	private PopupController levelupPopup;

#endregion

	/// <summary>
	/// Rootオブジェクト.
	/// </summary>
	GameObject mRootObject = null;
	/// <summary>
	/// Found once by a fixed path below the grandparent transform and then cached; it serves as the
	/// kitchen root for cookware, gacha, event and decoration lookups.
	/// </summary>
	public GameObject rootObject
	{
		get
		{
			if( mRootObject == null )
			{
				mRootObject = transform.parent.parent.FindChild( "Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome/TransformObject/RootObjectKitchen/TransformObjectKitchen" ).gameObject;
			}
			return mRootObject;
		}
	}
	HomeInformation mHomeInformation = null;
	/// <summary>
	/// Cached lookup of the first HomeInformation component under the grandparent transform.
	/// </summary>
	HomeInformation homeInformation
	{
		get
		{
			if( mHomeInformation == null )
			{
				mHomeInformation = transform.parent.parent.GetComponentInChildren<HomeInformation>();
			}
			return mHomeInformation;
		}
	}
	GameObject mRootObjectHome = null;
	/// <summary>
	/// Resolved from the object tagged SceneRoot and then cached; reform parts and the table
	/// dictionary and lunch box holders are found under it.
	/// </summary>
	private GameObject rootObjectHome
	{
		get
		{
			if( mRootObjectHome == null )
			{
				GameObject topObject = GameObject.FindWithTag("SceneRoot");

				mRootObjectHome = Common.GoFindChild( topObject, "Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome" );
			}
			return mRootObjectHome;
		}
	}
	SceneHome mSceneHome = null;
	private SceneHome sceneHome 
	{
		get 
		{
			if(mSceneHome==null)
			{
				mSceneHome = GameObject.FindGameObjectWithTag("SceneRoot").GetComponent<SceneHome>();
			}
			return mSceneHome;
		}
	}

	/// <summary>
	/// チュートリアルを開始するか判定する.
	/// </summary>
	/// <returns>チュートリアル開始かどうか</returns>
	private bool IsTutorialStart()
	{
		//ダレハネ読み込みのチュートリアル.
		if( globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.TUTORIAL_INTRODUCRION_END ) ) != 1 )
		{
			// Each branch opens one tutorial scene and returns true, so at most one tutorial
			// starts per call. Branches are checked top to bottom, and a flag counts as finished
			// only when it equals 1.
			SceneManager.Search().OpenTScene("TSceneIntroduction");
			return true;
		}

		// 料理ファームのチュートリアル.
		if( globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.TUTORIAL_COOKING_END ) ) != 1 )
		{
			SceneManager.Search().OpenTScene("TSceneCooking");
			return true;
		}

		//叩いてねっぱん作ろう！チュートリアル
		if( globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.TUTORIAL_EGG_TAP_END ) ) != 1 )
		{
			SceneManager.Search().OpenTScene("TSceneTapEgg");
			return true;
		}

		//ごーるどたまご手にいれる
		if( globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.TUTORIAL_GOLD_EGG_END ) ) != 1 &&
			globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.TUTORIAL_SHOP_END ) ) == 1 )
		{
			// The gold egg tutorial waits until the shop flag equals 1; the two tutorials after it
			// likewise need their unlock flag to equal 1.
			SceneManager.Search().OpenTScene("TSceneGoldEgg");
			return true;
		}

		//チャレンジ誘導チュートリアル.
		if( globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.TUTORIAL_CHALLENGE_END ) ) != 1 &&
			globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.TUTORIAL_CHALLENGE_INDUCTION_START_END ) ) == 1 )
		{
			SceneManager.Search().OpenTScene( "TSceneChallengeInduction" );
			return true;
		}

		//デイリーチャレンジ誘導チュートリアル.
		if( globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.TUTORIAL_DAILY_CHALLENGE_END ) ) != 1 &&
			globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.UNLOCK_DAILY_CHALLENGE ) ) == 1 )
		{
			SceneManager.Search().OpenTScene( "TSceneDailyChallengeOpen" );
			return true;
		}

		//ひみつばこチュートリアル.
		if( globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.TUTORIAL_LUNCHBOX_END ) ) != 1 )
		{
			DataItem.Data itemData = DataItem.GetItemDataByEffType( (int)DataItem.eEFF_TYPE.LUNCH_BOX_OPEN );
			// The lunch box tutorial starts only once the player owns the item whose effect opens
			// the lunch box; otherwise the checks continue.
			if( UserItem.IsHave( itemData.mId ) )
			{
				SceneManager.Search().OpenTScene("TSceneLunchbox");
				return true;
			}
		}

		//アイテム交換所チュートリアル.
		if( globalObject.cacheSave.GetFlagValue( StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.TUTORIAL_ITEM_TRADE_END ) ) != 1 )
		{
			DataItem.Data itemData = DataItem.GetItemDataByEffType( (int)DataItem.eEFF_TYPE.OPEN_ITEM_TRADE );
			if ( itemData != null && UserItem.IsHave( itemData.mId ) )
			{
				SceneManager.Search().OpenTScene( "TSceneItemTradeHome" );
				return true;
			}
		}

		// Returning false tells Init that no tutorial was opened, so Init places the table egg
		// itself.
		return false;
	}

	//初期化.
	public override void Init()
	{
		base.Init();

		//リフォームアイテム初期化.
		HomeScrollButtonLeft.SetActive(false);
		HomeScrollButtonRight.SetActive(false);
	
		//通話たまご回収のお知らせを予約する.
		int exchangeNum = StaticDataLoader.GetConstantById((int)Constants.eConstants.EXCHANGE_SILVER_EGG_COUNT_MAX);
		// Example: with a maximum of 10 and 12 silver eggs held, an exchange announcement is
		// reserved with the values 10 and 12; with 9 eggs nothing is reserved.
		if (g2User.GetUserData().mSilverEgg >= exchangeNum) {
			globalObject.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.SILVER_EGG_EXCHANGE, exchangeNum, g2User.GetUserData().mSilverEgg);
		}

		//デイリー実績体験モード終了お知らせを予約する.
		List<DataAchieve.Data> datas = DataAchieve.GetAchieveDatas( DataAchieve.eACHIEVE_TYPE.UNKNOWN );
		// Only achievements whose mType is 23 and that are already cleared produce announcements,
		// with the announce type chosen by the NORMAL or DAILY category; other categories are
		// skipped.
		foreach( DataAchieve.Data achiveData in datas )
		{
			if( achiveData.mType != 23 )
			{
				continue;
			}
			if( UserAchieve.IsAchieveClear( achiveData.mId ) == false )
			{
				continue;
			}

			//クリア達成済みの場合.
			if( achiveData.mCategory == (int)DataAchieve.eACHIEVE_CATEGORY.NORMAL )
			{
				globalObject.userAnnounce.ReserveAnnounce( CacheSave.eAnnounceType.ACHIEVEMENT_CLEAR , achiveData.mId , 1 );
			}
			else if( achiveData.mCategory == (int)DataAchieve.eACHIEVE_CATEGORY.DAILY )
			{
				globalObject.userAnnounce.ReserveAnnounce( CacheSave.eAnnounceType.DAILY_ACHIEVEMENT_CLEAR , achiveData.mId , 1 );
			}
		}

		// Cookware data and feature unlocks are set before the tutorial check, which then decides
		// whether the table egg is placed here.
		InitCookingWare();
		OpenCheckFunction();

		//フッター初期化.
		HeaderAccessor.footerObject.SetActive(false);

		//チュートリアルを開始しない場合.
		if( IsTutorialStart() == false )
		{
			//たまご配置初期化.
			gameEggTable.Init(g2User.GetUserData().mTableEggId, true, false);
		}

		//ホーム用インフォメーション初期化.
		{
			// Home information is initialized on every path, including when a tutorial scene was
			// just opened.
			homeInformation.Initable();
		}

		// Outside tutorial mode the full home setup and the server chain run. In tutorial mode
		// only the default reform is attached, and no server request is made here.
		if (!SceneManager.Search().IsTutorialMode())
		{
			// イベントバナーのセットアップ.
			this.initLinkAttachEvent();
			// リフォームパーツのセットアップ.
			// 所持しているリフォームアイテム > デフォルトの順で適用.
			DataItem.Data reformItemData = DataItem.GetItemDataById( g2User.GetUserData().mReformItemId );
			// The first effect parameter of a held reform item selects the reform ID; when there
			// is no item data, the default ID 1 is used.
			if( reformItemData != null ) {
				this.AttachReformObject( reformItemData.mEffect.mEffParam1 );
			} else {
				this.AttachReformObject( DEFAULT_REFORM_ID );
			}

			//外部コラボつのぴーが置いていない時はテーブルデコレが表示されているのでそれの表示調整.
			{
				// When an external collaboration event is enabled, its TableDeco from the event
				// bundle replaces the default decoration; otherwise the default decoration is
				// shown.
				DataEvent.Data event_data = DataEvent.GetEnableData( DataEvent.eEVENT_CATEGORY.EXTERNAL_COLLABO );
				GameObject external_collabo_parent = Common.GoFindChild( rootObject , "ExternalCollaboParent" );
				if( event_data != null )
				{ 
					//イベントデータがあれば生成する.
					string event_pack = "Event/Event" + event_data.mId.ToString( "D4" );
					// The pack name pads the event ID to four digits, so ID 7 loads from
					// Event/Event0007.
					GameObject external_object = ABLoader.Load<GameObject>( event_pack , "TableDeco" );
					Common.GoSetParent( external_object , external_collabo_parent );
					//イベント用のデコが出たのでデフォルトデコを非表示.
					Common.GoSetActive( Common.GoFindChild( external_collabo_parent , "DefaultTableDeco") , false );
				}
				else
				{
					//コラボイベントでなければデフォルトデコを表示.
					Common.GoSetActive( Common.GoFindChild( external_collabo_parent , "DefaultTableDeco") , true );
				}			
			}
			//かくれんぼイベントのセットアップ.
			var lists = new List<int>();
			// When SetUp returns nothing, lists stays empty and the flow goes straight to
			// checkAchieve.
			var hideAndSeekController = HideAndSeekController.SetUp( Common.GoFindChild( rootObject , "HideAndSeekAttach" ));
			if (hideAndSeekController)
			{
				lists = hideAndSeekController.Placement();
			}

			// A non-empty placement list is reported to the server first, and its success callback
			// calls checkAchieve, so both branches reach the same chain.
			if (lists.Count != 0)
			{
				sendHideSeekAppearance(lists);
			}
			else
			{
				checkAchieve();
			}
		}
		else
		{
            //リフォーム表示のみ.
            AttachReformObject(DEFAULT_REFORM_ID);
		}

        //チャレンジとデイリーの表示切替
        CheckEnableButtonChallenges();
        //CMテレビの設置.
        this.initAdMovieTV();

        // The smoke dialogue maximum defaults to the number of smoke voice time entries. It is
        // replaced by a constant when the player lacks the item with the SMOKE_COUNT_UP effect.
        globalObject.cacheSave.SmokeSerifCountMax = StaticDataLoader.GetSmokeVoiceTimeDatas().Count;
        DataItem.Data FortuneLampItemData = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.SMOKE_COUNT_UP);
        if (!UserItem.IsHave(FortuneLampItemData.mId))
        {
            globalObject.cacheSave.SmokeSerifCountMax = StaticDataLoader.GetConstantById((int)Constants.eConstants.SERIF_SMOKE_ITEM_NOT_POSSESSION);
        }
	}

	/// <summary>
	/// かくれんぼの出現をさせる.
	/// </summary>
	/// <param name="lists">黒ジーズ出現リスト</param>
	private void sendHideSeekAppearance(List<int> lists)
	{
		// Input is blocked and the connection indicator plays until the response arrives; both are
		// undone before the result is checked.
		globalObject.blinderPanel.inputStealer.SetActive(true);
		ConnectionPanel.PlayRequest();
		EggServer.RequestHideSeekAppearance(lists, (string res_str) =>
		{
			globalObject.blinderPanel.inputStealer.SetActive(false);
			ConnectionPanel.PlayFinish();

			if(BaseServer.IsSuccess(res_str))
			{
				checkAchieve();
				return;
			}
			// On failure a retry popup re-sends the same list, and this repeats until a request
			// succeeds.
			PopupConnectionError.Open(PopupConnectionError.eType.RETRY, res_str, (PopupConnectionError.eResult result, PopupConnectionError popup) =>
				{
					sendHideSeekAppearance(lists);
				}, true);
		});
	}

	/// <summary>
	/// デイリー実績が残っているかどうか.
	/// </summary>
	/// <returns><c>true</c> if this instance is daily achieve rest; otherwise, <c>false</c>.</returns>
	private bool IsDailyAchieveRest()
	{
		if (SceneManager.Search().IsTutorialMode())
		{
			return false;
		}

		// Returns true as soon as one daily achievement is not cleared; tutorial mode, a null list
		// or a fully cleared list gives false.
		List<DataAchieve.Data> achieveDatas = DataAchieve.GetAchieveDatasByCategory(DataAchieve.eACHIEVE_CATEGORY.DAILY);
		if (achieveDatas == null)
		{
			return false;
		}
		
		foreach(var data in achieveDatas)
		{
			if (!UserAchieve.IsAchieveClear(data.mId))
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// チャレンジを遊べるかどうかチェック.
	/// </summary>
	private void CheckEnableButtonChallenges()
	{
		GameObject rootObject = SceneManager.Search().sceneRoot.gameObject;
		GameObject dailyAchieve = Common.GoFindChild(rootObject,
			"Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome/TransformObject/RootObjectKitchen/TransformObjectKitchen/ObjectDailyAchieve"
			);
		GameObject trophy = Common.GoFindChild(rootObject,
			"Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome/TransformObject/RootObjectKitchen/TransformObjectKitchen/ObjectTrophy"
			);

		// チャレンジボタン
		string unLockFlagName = StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.CHALLENGE_FIRST_CLEAR );
		// The trophy is shown once the first-clear flag holds any nonzero value.
		trophy.SetActive( globalObject.cacheSave.GetFlagValue( unLockFlagName ) != 0 );
       
		// デイリーチャレンジボタン
		if (g2User.GetUserData().mLevel >= GameCtrl.GetData().mDailyAchieveOpenLevel) {
			// Below the configured open level the daily button is hidden; at or above it, the
			// button shows only while some daily achievement is still uncleared.
			dailyAchieve.SetActive(IsDailyAchieveRest());
		} else {
			dailyAchieve.SetActive(false);
		}
	}

	/// <summary>
	/// 実績を判定する.
	/// </summary>
	private void checkAchieve()
	{
		// Newly cleared client achievements are sent to the server first, and checkNewClearAchieve
		// then continues to the version check or the announcements, just as the else branch does.
		if (UserAchieve.CheckClientClearAchieve(globalObject.cacheSave))
		{
			checkNewClearAchieve();
		}
		else
		{
			if (GameVersion.IsNeedCheck())
			{
				checkVersion();
			}
			else
			{
				executeAnnounce();
			}
		}
	}

	/// <summary>
	/// ステップ実行.
	/// </summary>
	public override void Step()
	{
		// Queues the serialized StartHomeScene state as the next state on the home state manager.
		m_homeStateManagement.ReserveNextState(StartHomeScene);
	}

	/// <summary>
	/// テレビCMの表示初期化.
	/// </summary>
	private void initAdMovieTV()
	{
		GameObject AddMovieParent = Common.GoFindChild( rootObject , "AddMovie" );

		// Only the first child under AddMovie is considered, and a TelevisionController is added
		// to it if it has none. Nothing happens when AddMovie is missing or has no children.
		if( AddMovieParent && AddMovieParent.transform.childCount != 0)
		{
			GameObject target = AddMovieParent.transform.GetChild(0).gameObject;
			if(target)
			{
				TelevisionController tv = target.GetComponent<TelevisionController>();
				if(!tv)
				{
					tv = target.AddComponent<TelevisionController>();
				}
			}
		}
	}

	/// <summary>
	/// 新しいインフォメーションがあるかどうかを返す.
	/// </summary>
	/// <returns><c>true</c>, if have new info was ised, <c>false</c> otherwise.</returns>
	public bool HaveNewInfo()
	{
		// 未開封、未再生のドキュメントがあるか
		if( 0 == globalObject.cacheSave.GetCountNewInfoRead() )
		{
			// Zero unread items means there is no new information; any other count returns true.
			return false;
		}

		// あれば
		return true;
	}

	/// <summary>
	/// クッキングウェアの初期化.
	/// </summary>
	public void InitCookingWare()
	{
		List<UserCookware.Data> cookWareData = UserCookware.GetUserCookWareDatas();

		// The shared list on the home state manager is cleared and then refilled from the user's
		// cookware, so repeated calls do not add duplicate entries.
		List<CookWareKitchenData> homeCookwareDatas = HomeStateManagement.GetHomeStateManagement().homeCookwareDatas;
		homeCookwareDatas.Clear();
		foreach( UserCookware.Data data in cookWareData )
		{
			CookWareKitchenData cookWareKitchenData = new CookWareKitchenData();
			cookWareKitchenData.Init( data );
			homeCookwareDatas.Add( cookWareKitchenData );
		}

		// After the list is rebuilt, every child of CookWare that has a CookItemCheck component is
		// initialized again.
		for (int i = 0; i < rootObject.transform.FindChild("CookWare").childCount; i++)
		{
			GameObject nowCookWare = rootObject.transform.FindChild("CookWare").GetChild(i).gameObject;

			CookItemCheck check = nowCookWare.GetComponent<CookItemCheck>();
			if (check != null)
			{
				check.Init();
			}
		}
	}

	/// <summary>
	/// 機能開放のチェック.
	/// </summary>
	public void OpenCheckFunction()
	{
		//コラボガチャの表示が必要かチェック.
		DataItem.Data functionData = DataItem.GetItemDataByEffType( ( int )DataItem.eEFF_TYPE.GACHA );
		// The gacha object is shown only when the gacha unlock item is owned, and a SYSTEM_OPEN
		// announcement is reserved in the same case.
		Common.GoSetActive( Common.GoFindChild( rootObject , "Gacha" ) , UserItem.IsHave( functionData.mId ) );
		if( UserItem.IsHave( functionData.mId ) )
		{
			globalObject.userAnnounce.ReserveAnnounce( CacheSave.eAnnounceType.SYSTEM_OPEN , ( int )DataItem.eEFF_TYPE.GACHA , 1 );
		}

		//リンク拠点に紐付いた機能を開放.
		List<DataItem.Data> itemList = DataItem.GetItemDatas( DataItem.eITEM_CATEGORY.OPEN_LINK_ITEM );
		// Each owned link-opening item reserves its own CLEAR_LINK_FOUNDATION announcement; items
		// the player does not own are skipped.
		foreach( DataItem.Data item in itemList )
		{
			if( !UserItem.IsHave( item.mId ) )
			{
				continue;
			}
			globalObject.userAnnounce.ReserveAnnounce( CacheSave.eAnnounceType.CLEAR_LINK_FOUNDATION , item.mId , 1 );
		}

		//ねっぱん図鑑の開放.
		functionData = DataItem.GetItemDataByEffType( ( int )DataItem.eEFF_TYPE.DICTIONARY_OPEN );
		// The dictionary and lunch box holders on the table are shown or hidden to match ownership
		// of their unlock items.
		GameObject objectDictionaryHolder = Common.GoFindChild( rootObjectHome.gameObject , "TransformObject/RootObjectTable/TransformObjectTable/ObjectDictionary" );
		objectDictionaryHolder.SetActive( UserItem.IsHave( functionData.mId ) );

		//アイテムたまごの開放.
		functionData = DataItem.GetItemDataByEffType( ( int )DataItem.eEFF_TYPE.LUNCH_BOX_OPEN );
		GameObject objectLunchboxHolder = Common.GoFindChild( rootObjectHome.gameObject , "TransformObject/RootObjectTable/TransformObjectTable/ObjectLunchBox" );
		objectLunchboxHolder.SetActive( UserItem.IsHave( functionData.mId ) );
	}

	/// <summary>
	/// リンク拠点のイベント配置をする.
	/// </summary>
	private void initLinkAttachEvent()
	{
		DataEvent.Data data = null;
		// The do-while(false) block works as a scope that break can leave. An active notify event
		// is used directly; otherwise the gacha unlock item is required, and the first enabled
		// event in the category list (here only COOKING_PARTY) is taken.
		do
		{
			data = DataEvent.GetEnableData( DataEvent.eEVENT_CATEGORY.NOTIFY_EVENT );
			if ( data != null ) 
			{
				break;
			}
			//コラボガチャ開放アイテムを持っていなければイベントを表示しない.
			DataItem.Data functionItem = DataItem.GetItemDataByEffType( ( int )DataItem.eEFF_TYPE.GACHA );
			if( !UserItem.IsHave( functionItem.mId ) )
			{
				// Returning here skips the event page entirely when the gacha unlock item is not
				// owned.
				return;
			}

			//リンク拠点的イベント : クッキングパーティ
			DataEvent.eEVENT_CATEGORY[] categorys = new DataEvent.eEVENT_CATEGORY[]{
				DataEvent.eEVENT_CATEGORY.COOKING_PARTY
			};
			foreach( var category in categorys )
			{
				data = DataEvent.GetEnableData( category );
				if ( data != null ) 
				{
					break;
				}
			}

		}while(false);

		//有効なイベントでないならここでリターン.
		if ( data == null )
		{
			return;
		}


		// Example: event ID 12 gives the pack name Event/Event0012, and the same pack supplies the
		// page root and the gacha.
		string eventPackName = string.Format( "Event/Event{0:D4}" , data.mId );

		//イベント情報とガチャ入り口を持つオブジェクトの表示.
		GameObject eventPageRoot = ABLoader.Load<GameObject>( eventPackName , "Event_EventPageRoot" );
		if( eventPageRoot )
		{
			//テーブルの子供にする.
			Common.GoSetParent( eventPageRoot , this.rootObject );
		}

		//開催中以外は保留の札が出る.
		if ( DataEvent.IsWithinHoldingPeriod( data ) ) 
		{
			// Within the holding period the Holding object is shown and the event gacha replaces
			// the Gacha children; outside that period the Holding object is hidden.
			Common.GoSetActive( Common.GoFindChild( eventPageRoot , "TransformObject/Holding" ) , true );

			int gachaNoDefault = globalObject.cacheSave.GetEventGachaNo( data.mId );
			// A stored gacha number of 0 is treated as 1, so with no saved choice Event_Gacha01 is
			// loaded; a stored 3 loads Event_Gacha03.
			if ( gachaNoDefault == 0 )
			{
				gachaNoDefault = 1;
			}
			GameObject gachaRoot = ABLoader.Load<GameObject>( eventPackName , string.Format( "Event_Gacha{0:D2}" , gachaNoDefault ) );
			if( gachaRoot )
			{
				//ガチャの親としてイベントページに設置.
				GameObject GachaParent = Common.GoFindChild( this.rootObject , "Gacha" );
				// Existing gacha children are removed before the event gacha is attached, so the
				// parent holds only the event one.
				Common.GoKillChild( GachaParent );
				Common.GoSetParent( gachaRoot , GachaParent );
			}
		}
		else
		{
			Common.GoSetActive( Common.GoFindChild( eventPageRoot , "TransformObject/Holding" ) , false );
		}
	}

	/// <summary>
	/// リフォームイベント用の限定HomeIDを取る.
	/// </summary>
	private int initEventHomeReform()
	{
		// Starts from the default ID, takes the MAKEOVER event's mUnionInt when that event is
		// enabled, and lets an enabled COOKING_PARTY event override it.
		int reformId = DEFAULT_REFORM_ID;

		DataEvent.Data reformEvent = DataEvent.GetEnableData(DataEvent.eEVENT_CATEGORY.MAKEOVER);
		if (reformEvent != null)
		{
			reformId = reformEvent.mUnionInt;
		}

		DataEvent.eEVENT_CATEGORY[] categorys = new DataEvent.eEVENT_CATEGORY[]{
				DataEvent.eEVENT_CATEGORY.COOKING_PARTY
			};
		DataEvent.Data event_data = null;
		foreach (var category in categorys)
		{
			event_data = DataEvent.GetEnableData(category);
			if (event_data != null)
			{
				reformId = event_data.mUnionInt;
				break;
			}
		}

		return reformId;
	}

	/// <summary>
	/// リフォーム用オブジェクトを取り付けます.
	/// </summary>
	/// <param name="reform_id">リフォームID.</param>
	private void AttachReformObject( int reform_id )
	{
		// IDs of zero or below fall back to the default ID 1.
		if( reform_id <= 0 )
		{
			reform_id = DEFAULT_REFORM_ID;
		}
		GDUtillity.eTimeZone eTimeZone = GDUtillity.GetTimeZone();
		// The BGM name depends on both the reform ID and the current time zone, and the track is
		// started with a 2.0 argument.
		string strBGM = StaticDataLoader.GetBgmNameByTimeZone(reform_id, eTimeZone);
		globalObject.soundManager.PlayBGM( strBGM , 2.0f );

		List<s_reform_objects.Record> datas = StaticDataLoader.GetReformObjectsByID( reform_id );
		foreach( s_reform_objects.Record data in datas )
		{
			// Records whose parent path is not found under the home root are skipped, as are
			// prefabs that fail to load.
			GameObject parent = Common.GoFindChild( this.rootObjectHome , data.parent );
			if( parent == null )
			{
				continue;
			}
			GameObject obj = ABLoader.Load<GameObject>( data.pack , data.prefab );
			if( obj )
			{
				Common.GoSetParent( obj , parent );
			}
		}
	}

	/// <summary>
	/// 新規達成したクライアント達成状況をサーバーに反映させる.
	/// </summary>
	private void checkNewClearAchieve()
	{
		globalObject.blinderPanel.inputStealer.SetActive(true);
		ConnectionPanel.PlayRequest();
		AchieveServer.RequestClientAchieveClear((string res_str) =>
		{
			globalObject.blinderPanel.inputStealer.SetActive(false);
			ConnectionPanel.PlayFinish();

			if(BaseServer.IsSuccess(res_str))
			{
				// After a successful sync, every cleared client-checked achievement reserves an
				// announcement: DAILY as daily and all others as normal. A null list returns here
				// without going on to the version check.
				List<DataAchieve.Data> datas = DataAchieve.GetClientCheckAchieveDatas(false);
				if(datas == null)
				{
					return;
				}

				//デイリー実績達成済み.
				foreach( DataAchieve.Data data in datas )
				{
					if( UserAchieve.IsAchieveClear( data.mId ) == false )
					{
						continue;
					}

					if( data.mCategory == (int)DataAchieve.eACHIEVE_CATEGORY.DAILY )
					{
						globalObject.userAnnounce.ReserveAnnounce( CacheSave.eAnnounceType.DAILY_ACHIEVEMENT_CLEAR , data.mId , 1 );
					}
					else
					{
						globalObject.userAnnounce.ReserveAnnounce( CacheSave.eAnnounceType.ACHIEVEMENT_CLEAR , data.mId , 1 );
					}
				}

				if (GameVersion.IsNeedCheck())
				{
					checkVersion();
				}
				else
				{
					executeAnnounce();
				}
			}
			else
			{
				// On failure a retry popup re-sends the whole client achievement request.
				PopupConnectionError.Open(PopupConnectionError.eType.RETRY, res_str, (PopupConnectionError.eResult result, PopupConnectionError popup) =>
					{
						checkNewClearAchieve();
					}, true);
			}
		});
	}

	/// <summary>
	/// バージョンチェック.
	/// </summary>
	private void checkVersion()
	{
		globalObject.blinderPanel.inputStealer.SetActive(true);
		ConnectionPanel.PlayRequest();
		UserServer.ReqSyncVersion((string res_str) =>
			{
				ConnectionPanel.PlayFinish();
				globalObject.blinderPanel.inputStealer.SetActive(false);

				if(BaseServer.IsSuccess(res_str))
				{
					// When a data update is needed, the only way forward is an OK popup that
					// restarts the app; otherwise the announcements run.
					if( GameVersion.IsNeedUpdate() )
					{
						PopupCommon.Open	(PopupCommon.eType.OK,
								StaticDataLoader.GetSystemTextByKey("data_version_up_title"),
								StaticDataLoader.GetSystemTextByKey("data_version_up_desc"),
								() =>
								{
									globalObject.AppRestart();
								},
								null
							);
					}
					else
					{
						executeAnnounce();
					}
				}
				else
				{
					// A retry re-issues the version sync with the same callback.
					PopupConnectionError.Open(PopupConnectionError.eType.RETRY, res_str, (PopupConnectionError.eResult result, PopupConnectionError popup) =>
					{
						checkVersion();
					}, true);
				}
			});
	}

	/// <summary>
	/// お知らせの実行.
	/// </summary>
	private void executeAnnounce()
	{
		// A pure ad interstitial is requested only while the request count is under its maximum
		// and a weighted random roll succeeds. Otherwise the other interstitials are tried, and
		// the info or announce popups follow only when CheckNenaInterStital returns false.
		if( DataPureAd.GetPureAdReqCount() < GameCtrl.GetData().mPureAdInterstitial.mPureAdCountMax && 
			Common.RandPer( GameCtrl.GetData().mPureAdInterstitial.mPureAdWeight ) )
		{
			CreatePureAdInterStital();
		}
		else if( !CheckNenaInterStital() )//ねなインターステャル
		{
			CheckInfoAndAnnouncePopup();
		}

	}

	// ピュアAD
	public void CreatePureAdInterStital()
	{
		// The pure ad popup opens when the request succeeded and returned data. A failed request
		// or missing data falls back to the interstitial check and then to the info or announce
		// popups.
		AdServer.RequestPureAdInterStital((string res_str) =>
			{
				if(BaseServer.IsSuccess(res_str))
				{
					if(DataPureAd.GetInterStitialPureAdData()!=null)
					{
		
						GameObject pureAdPopup = Resources.Load<PopupController>("Panels/PopupPureAdvertisement").OpenByChildAndGetInstance();
						pureAdPopup.GetComponent<PopupPureAdvertisement> ().Init (this);
					}
					else if( !CheckNenaInterStital() )
					{
						CheckInfoAndAnnouncePopup();
					}

				}
				else
				{
					if( !CheckNenaInterStital() )
					{
						CheckInfoAndAnnouncePopup();
					}
				}
			});
	}

	// ねなインターステャル
	public bool CheckNenaInterStital()
	{
		bool result = false;

		// 広告間隔の初期化.
		double interval = 0;

		// 広告データを取得.
		// 固定でIDが４は念なのINTERSTITIALへのアクセス.
		int id = (int)Constants.eAdNendId.AD_NEND_ID_HOME_INTERSTITIAL_ANDROID;
		// The interval is read as seconds from the ad data's union_int and is the minimum gap
		// since the last interstitial was shown.
		interval = StaticDataLoader.GetAdNendDataById(id).union_int;

		// 最終表示時間.
		DateTime lastInterstitialTime = globalObject.cacheSave.GetLastInterstitialTime();
		
		// 広告の最終表示から指定時間が経過していない場合は、処理を行わない.
		if (GameCtrl.GetNowDateTime() < lastInterstitialTime.AddSeconds(interval)) {
			return result;
		}
		
		// 広告の表示確率を基準にランダムな値を算出する.
		// 2つの広告で重さをつける.
		GameCtrl.Data gameCtrlData = GameCtrl.GetData();
		// Example: with weights 30 and 70, a roll from 1 to 30 selects NendAdHelper and a roll
		// from 31 to 100 selects the iMobile popup. A roll of 0 or less returns early and leaves
		// the last-shown time unchanged.
		int rand = Common.RandGet(gameCtrlData.mAdInterstitialPer.mPerNend + gameCtrlData.mAdInterstitialPer.mPerIMobile);
		// ランダムな値が0以下なら、処理を行わない.
		if (rand <= 0) {
			return result;
		}
		
		// ランダムな値が念なの範囲内かどうかで、どちらのインタースティシャルを表示するか判定.
		if (rand <= gameCtrlData.mAdInterstitialPer.mPerNend) {
			// Only the iMobile branch sets result to true, so after the NendAdHelper interstitial
			// the caller still goes on to the info or announce popups.
			if ( NendAdHelper.Instance != null ) {
				NendAdHelper.Instance.ShowHomeInterstitial();
				NendAdHelper.Instance.homeInterstitial.AdClicked += (object sender, NendUnityPlugin.AD.NendAdInterstitialClickEventArgs e) => {
					MobileInsightHelper.SendEvent( MobileInsightHelper.EVENT_TYPE.EV_BGN_BANNER );
				};
			}
		} else if (rand <= gameCtrlData.mAdInterstitialPer.mPerIMobile + gameCtrlData.mAdInterstitialPer.mPerNend) {
			globalObject.blinderPanel.inputStealer.SetActive(true);
			GameObject  iMobilePopup = Resources.Load<PopupController>("Panels/PopupiMobile").OpenByChildAndGetInstance();
			iMobilePopup.GetComponent<PopupiMobileInterstitial>().Init(this);
			result = true;
		}
		
		//最終表示時間の書き込み.
		globalObject.cacheSave.SetLastInterstitialTime (GameCtrl.GetNowDateTime());
		// The last-shown time is saved locally whenever a roll above 0 gets this far, even if no
		// branch showed an ad.
		globalObject.cacheSave.ReqSaveLocal();

		return result;
	}

	// インフォメーションポップと告知ポップを表示する
	public void CheckInfoAndAnnouncePopup()
	{
		// The information popup is offered once per global isHomeInfoPoped flag. The first call
		// sets the flag and shows the popup if unread info exists; later calls go straight to the
		// home announce popups.
		if(globalObject.isHomeInfoPoped==false)
		{
			globalObject.isHomeInfoPoped = true;
			
			if(HaveNewInfo())
			{
				GameObject popup = Resources.Load<PopupController>("Panels/PopupOptionInformation").OpenByChildAndGetInstance();
				popup.GetComponent<PopupOptionInformation>().Init( true , false , homeInformation);
				// The footer, hidden earlier in Init, is shown while the information popup is
				// open.
				HeaderAccessor.footerObject.SetActive( true );
			}
			else
			{
				globalObject.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME);
			}
		}
		else
		{
			globalObject.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME);
		}
	}

}
