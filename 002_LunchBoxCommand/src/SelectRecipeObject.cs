/*
 * Drives one recipe button on the recipe selection screen. Init starts it at zero scale and hooks
 * the tap. It counts the recipe's currently visible eggs against those made, showing that count, a
 * completion mark and GetHappeningEggNum's number. The recipe status then picks a child view:
 * cookable with NEW, limited, event and time-left markers, disabled for LOCK, or locking for
 * CAN_BUY. SetTarget and IsPopAnimationFinish animate it in, RecipeOpen swaps locking for
 * cookable, and taps go to HomeStateCooking.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// SelectRecipeObject
/// </summary>
public class SelectRecipeObject : GMonoBehaviour {
    public enum eRecipeOpenState {
        LOCK,       //！！
        OPEN_LOCK,      //？
        OPEN,       //？
        HAVED       //作成していて解放されている状態
    }
	
	static readonly string SILVER_COMP_ICON="DictionarySilver";
	static readonly string GOLD_COMP_ICON="DictionaryGold";
	
    /// <summary>
    /// インスペクター参照.
    /// </summary>
    [SerializeField]
    private GameObject transformObject;

    // 参照.
    private HomeStateCooking mHomeStateCooking;

    // コマンド.
    private HomeAnimationManager animationManager;

    // レシピ.
    private DataRecipe.Data mRecipe;

    // レシピタップボタンイベント.
    private UIButton button;

    // レシピタップドアニメーション中とか（bool).
    private bool bColliderOn;
    private bool bClicked;

    //---------------------------------------------
    // キャッシュ用.
    //--------------------------------------------
    private GameObject mLockingRecipeObject;
    private GameObject mSelectRecipeObject;
    private GameObject mDisableRecipeObject;

    //-----------------------
    //
    //----------------------
    private GameObject lockingRecipeObject {
        // Found by path on first access and cached; the other two view properties work the same
        // way.
        get {
            if( this.mLockingRecipeObject == null ) {
                this.mLockingRecipeObject = this.transform.FindChild("TransformObject/SelectRecipeAnimation/LockingRecipeObject").gameObject;
            }
            return this.mLockingRecipeObject;
        }
    }
    private GameObject selectRecipeObject {
        get {
            if( this.mSelectRecipeObject == null ) {
                this.mSelectRecipeObject = this.transform.FindChild("TransformObject/SelectRecipeAnimation/SelectRecipeObject").gameObject; 
            }
            return this.mSelectRecipeObject;
        }
    }
    private GameObject disableRecipeObject {
        get {
            if( this.mDisableRecipeObject == null ) {
                this.mDisableRecipeObject = this.transform.FindChild("TransformObject/SelectRecipeAnimation/DisableObject").gameObject;
            }
            return this.mDisableRecipeObject;
        }
    }
   
        
    //---------------------------------
    // 初期化処理.
    //--------------------------------
    public void Init( DataRecipe.Data _recipe) {
        this.animationManager = new HomeAnimationManager();

        this.mRecipe = _recipe;

        //------------------------------------------
        // 初期大きさ.
        this.transformObject.transform.localScale = new Vector2(0,0);

        //------------------------------------------
        // リスナー取得.
        button = this.gameObject.GetComponentInChildren<UIButton>();

        // レシピの解禁状態で押下イベントをセットするか決めるのでココでイベントをセットする.
        // レシピリストタップ.
        EventDelegate.Add( this.button.onClick, new EventDelegate(this, "OnClick") );

        //-----------------------------------------
        // レシピ名を設定
        string name = this.mRecipe.mName;
        UILabel lbl = this.transform.FindChild("TransformObject/SelectRecipeAnimation/SelectRecipeObject/SelectRecipeLabel").GetComponent<UILabel>();
        lbl.text = name;

        //-----------------------------------------
        // 卵の種類表示をする。
        List<DataRecipeEgg.Data> EggsDatas = DataRecipeEgg.GetRecipeEggDataByRecipeId(_recipe.mId);
        UILabel lblNum = this.transform.FindChild("TransformObject/SelectRecipeAnimation/SelectRecipeObject/LabelMakeNum").GetComponent<UILabel>();
        int uniqueCount = 0;
        int foundCount = 0;

        // レシピ制御.
        for ( int i = 0; i < EggsDatas.Count; i++ ) {
            DataRecipeEgg.Data eggData = EggsDatas[i];
            //ルーレットは50%の判定があるので種類としてカウントしない
            if(eggData.mRouletteType == (int)DataRecipeEgg.eROULLETE_TYPE.FAILURE){ continue; }

            switch(eggData.mHiddenType){
                // イベント
            case (int)DataRecipeEgg.eHIDDEN_TYPE.EVENT:
                if( !DataEvent.CheckEnableEventById( eggData.mHiddenUnionInt ) ) {
                    continue;
                }
                break;
            // エッグ
            case (int)DataRecipeEgg.eHIDDEN_TYPE.HAVE_DATA:
                if(!UserEgg.IsHaveEggById( eggData.mEggId ) ) {
                    continue;
                }
                break;
            // アイテム
            case (int)DataRecipeEgg.eHIDDEN_TYPE.ITEM:
                if( UserItem.IsHave( eggData.mHiddenUnionInt ) == false ) {
                    continue;
                }
                break;
            }
            
            // 上記条件をすべてスキップ.
            uniqueCount ++;

            if( UserEgg.GetMadeCount(eggData.mEggId) > 0 ) {
                foundCount ++;
            }
        }

        bool isCompleteRecipe = false;
        // foundCount only grows after uniqueCount, so this means every counted egg has been made;
        // with no counted eggs, 0 >= 0 also marks the recipe complete.
        if(foundCount>=uniqueCount){
            isCompleteRecipe = true;
        }
        
        GameObject goldIconGo = Common.GoFindChild( this.gameObject, "TransformObject/SelectRecipeAnimation/SelectRecipeObject/Clear" );
        if(isCompleteRecipe){
            // あるかどうかによって.
            // ゴールドならに.
            Common.GoSetActive( goldIconGo,true);
        }else{
            Common.GoSetActive( goldIconGo,false);
        }

        // e.g. 3 made out of 5 counted shows "3 / 5".
        lblNum.text = string.Format("{0} / {1}",foundCount,uniqueCount);

        // 解禁条件を表示する.
        this.lockingRecipeObject.GetComponent<LockingRecipeObject>().Init( this , _recipe ,lbl.text );
        
        //厨房に入っているか
        int findNum = CookwareWrapper.GetHappeningEggNum(this.mRecipe.mId);

        string num = findNum.ToString();
        Common.GoSetLabelText( Common.GoFindChild( this.gameObject, "TransformObject/SelectRecipeAnimation/SelectRecipeObject/LabelHappening" ) , num );

        //-------------------------------------------
        // レシピの解禁状態を見て解禁状態・条件表示状態のどっちかをだす.
        UserRecipe.eRecipeStatus recipe_status = UserRecipe.GetRecipeStatus( _recipe.mId );
        // CAN_COOK shows the select view, and LOCK shows the disabled view and gives it the recipe
        // id. CAN_BUY shows the locking view, and any other status leaves all three views as they
        // are in the prefab.
        switch( recipe_status ) {
        case UserRecipe.eRecipeStatus.CAN_COOK:
            this.selectRecipeObject.SetActive(true);
            this.lockingRecipeObject.SetActive(false);
            this.disableRecipeObject.SetActive(false);

            //-------------------------------------------------
            // NEWアイコンチェック
            //------------------------------------------------
            bool isHaveNewIcon = false;
            bool isHaveLimitIcon = false;
            bool isHaveEventIcon = false;
            
            // Icons come from type 1 eggs plus secret eggs that are open.
            List<DataRecipeEgg.Data> egg_datas = DataRecipeEgg.GetRecipeEggDataByRecipeId(this.mRecipe.mId, (int)DataRecipeEgg.eDISP_TYPE.NORMAL);

            // エッグタイプのルーレットがある場合は、プラスする.
            List<DataRecipeEgg.Data> roulette_egg_datas = DataRecipeEgg.GetRecipeEggDataByRecipeId(this.mRecipe.mId, (int)DataRecipeEgg.eDISP_TYPE.SECRET);
            foreach(DataRecipeEgg.Data e in roulette_egg_datas){
                if(DataRecipeEgg.IsOpenEgg(e)){
                    egg_datas.Add(e);
                }
            }

            foreach(DataRecipeEgg.Data egg in egg_datas)
            {
	            // Any candidate egg not yet read in the cache turns on the NEW icon.
	            if  (!globalObject.cacheSave.IsNewCookEggRead( egg.mEggId ))
	            {   
	            	isHaveNewIcon = true;
	            }
	            
                // lv4からの出現でひっかからないように
                // 次の２つのかくにんをしてリミテッドを出現するかを決める
                // ・一般レシピ
                // ・イベント参加の対象レシピ
                bool isShow = true;
                // A secret egg counts toward the limited icon only when its hidden type is EVENT
                // and its event is among the enabled LIMITED_RECIPES events; normal eggs always
                // count.
                if( (int)DataRecipeEgg.eDISP_TYPE.SECRET == egg.mDispType ){
                    isShow= false;
                    switch(egg.mHiddenType){
                    // イベントなら.
                    case (int)DataRecipeEgg.eHIDDEN_TYPE.EVENT:
                        List<DataEvent.Data> eventDatas = DataEvent.GetEnableDatas(DataEvent.eEVENT_CATEGORY.LIMITED_RECIPES);
                        if( eventDatas != null &&
                            eventDatas.Find( x => x.mId == egg.mHiddenUnionInt) !=null)
                        {
                            isShow = true;
                        }
                        break;
                    default:
                        break;
                    }
                }
                
	            if(isShow)
	            {
	                if(DataRecipeEgg.IsLimitedEggById(egg.mEggId))
	                {	            
	                    isHaveLimitIcon = true;
	                }
	            }

                // The event icon is checked for every candidate egg, whatever its display type.
                if( EventCookingPartyServer.IsTargetEgg(egg.mEggId) ) {
                    isHaveEventIcon = true;
                }
            }

            //------------------------------
            // レシピの期限を出力する.
            //------------------------------
            {
                // 最終期限格納用.
                DateTime lastLimitDateTime = DateTime.MinValue;

                // 期限の有無チェック用フラグ.
                bool enable_to_date = false;

                // イベントから取得したレシピ.
                if( DataEvent.CheckEnableEventById(this.mRecipe.mEventId) ) {
                    // An enabled event gives its end time as the first deadline candidate.
                    DataEvent.Data event_data = DataEvent.GetEventById( this.mRecipe.mEventId );
                    lastLimitDateTime = event_data.mToDate;
                    enable_to_date = true;
                }

                // クラフトソーサラーから取得したレシピ.
                if( this.mRecipe.mToDate > 0 ) {

                    // 取得したイベント終了日と比べて遅い場合置き換える.
                    DateTime tempDateTime = Common.GetDateTime(this.mRecipe.mToDate);
                    // When both an event end and the recipe's own end date exist, the later of the
                    // two is kept.
                    if( tempDateTime > lastLimitDateTime ) {
                        lastLimitDateTime = tempDateTime;
                    }

                    // 期限を有効化しておく.
                    enable_to_date = true;
                }

                // この時点で少しでも期限がある場合表示しておく.
                if( enable_to_date ) {
                    // 今の時間を取得する.
                    DateTime now = GameCtrl.GetNowDateTime();

                    // 残り期限を算出.
                    TimeSpan remainSpan = lastLimitDateTime - now;
                    string label = "";
                    // 日にちで.
                    int day = (int)remainSpan.TotalDays;
                    int hour = (int)remainSpan.TotalHours;
                    int minute = (int)remainSpan.TotalMinutes;
                    if( day <= 0 && hour <= 0 ){
                        if( minute <= 0 && (int)remainSpan.TotalSeconds > 0 ) {
                            minute = 1;
                        }
                        label = "あと" + minute.ToString() + "分";
                    }else{
                        if( day <= 0 ){
                            label = "あと" + hour.ToString() + "時間";
                        }else{
                            label = "あと" + day.ToString() + "日";
                        }
                    }

                    // The ToDate group is only switched on here; without a deadline it keeps its
                    // prefab state.
                    Common.GoSetLabelText(Common.GoFindChild(this.gameObject,"TransformObject/SelectRecipeAnimation/SelectRecipeObject/ToDate/Label"),label);
                    Common.GoSetActive(Common.GoFindChild(this.gameObject,"TransformObject/SelectRecipeAnimation/SelectRecipeObject/ToDate"),true);
                }
            }

            Common.GoSetActive(Common.GoFindChild(this.gameObject,"TransformObject/SelectRecipeAnimation/SelectRecipeObject/NewIcon"),isHaveNewIcon);
            Common.GoSetActive(Common.GoFindChild(this.gameObject,"TransformObject/SelectRecipeAnimation/SelectRecipeObject/Limit"),isHaveLimitIcon);
            Common.GoSetActive(Common.GoFindChild(this.gameObject,"TransformObject/SelectRecipeAnimation/SelectRecipeObject/EventIcon"),isHaveEventIcon);
            break;
        case UserRecipe.eRecipeStatus.LOCK:
            this.selectRecipeObject.SetActive(false);
            this.lockingRecipeObject.SetActive(false);
            this.disableRecipeObject.SetActive(true);
            //--------------------------------
            // ロックに関して次へ引き継ぐためのデータをインスタンス状態で保持.
            this.disableRecipeObject.GetComponent<DisableRecipeObject>().Init( this.mRecipe.mId );
            break;
        case UserRecipe.eRecipeStatus.CAN_BUY:
            this.selectRecipeObject.SetActive(false);
            this.lockingRecipeObject.SetActive(true);
            this.disableRecipeObject.SetActive(false);
            break;
        default:
            break;
        }
    }

	// 専用初期化.
	public void Init(HomeStateCooking homeStateCooking , DataRecipe.Data _recipe)
	{
		// Stores the manager first so OnClick can reach it, then runs the shared Init.
		mHomeStateCooking = homeStateCooking;
		Init (_recipe);
	}

    /// <summary>
    /// レシピの解放演出をする
    /// </summary>
    public void RecipeOpen() {
		// Swaps the locking view for the cookable view without touching the disabled view or the
		// icons, then checks for DISCOVER announcements.
		this.lockingRecipeObject.SetActive(false);
		this.selectRecipeObject.SetActive(true);

        // 情報AppealPopUpチェック.
        globalObject.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.DISCOVER);
    }

    /// <summary>
    /// 動作を決める.
    /// </summary>
    /// <param name="targetPosition">Target position.</param>
    /// <param name="targetScale">目標Scale</x.></param>
    /// <param name="targetTime">目標時間.</param>
    /// <param name="delay">Delay.</param>
    /// <param name="colliderOn">Collider on.</param>
    public void SetTarget(Vector2 targetPosition, Vector2 targetScale, float targetTime, float delay, bool colliderOn = true) {
		Transform local_transform = this.transformObject.transform;

        // Passes the current scale, zero right after Init, as well as the target scale.
        this.animationManager.SetTarget( transformObject , (Vector2)local_transform.localPosition , targetPosition , (Vector2)local_transform.localScale, targetScale, targetTime, delay);
        this.bColliderOn = colliderOn;
    }
    
    /// <summary>
    /// 登場アニメーションが終わり制御ができる状態か確認
    /// </summary>
    /// <returns><c>true</c>, if pop animation was finished, <c>false</c> otherwise.</returns>
    public bool IsPopAnimationFinish() {
        
        // On the start trigger, plays the idle animation and applies the flag stored by SetTarget,
        // then reports whether the move is done.
        if (this.animationManager.CheckPlayStartTrigger() ) {
			Animator local_animator = this.gameObject.GetComponentInChildren<Animator>();
            local_animator.Play("PopUpRecipeButtonIdle");

            SetButtonActive(this.bColliderOn);
        }
        
        return this.animationManager.IsAnimationFinish();
    }
    
    /// <summary>
    /// ボタンのコントロールをする.
    /// </summary>
    /// <param name="flag">If set to <c>true</c> flag.</param>
    public void SetButtonActive(bool flag) {
        if (this.button != null) {
        }
    }
    
    // --------------------------------------------------
    // 以下 private , public
    // --------------------------------------------------
    public void OnClick () {
		// mHomeStateCooking is only set by the two-argument Init; after the one-argument Init
		// alone it stays null.
		mHomeStateCooking.ClickEventRecipeMenu(this.mRecipe);
    }

}
