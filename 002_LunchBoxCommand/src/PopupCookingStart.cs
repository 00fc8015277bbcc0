/*
 * Confirmation popup for cooking one egg of a recipe. Init fills the labels, rarity stars, sprite
 * and fee, and disables the start button when current GP is below the required GP. A start tap
 * moves from IDLE to SERVER_WAIT while CookingServer runs. On success, CloseAndCookingStart writes
 * the cooking data into the current cookware, plays the animation and sets CREATE_START; on
 * failure a retry/close popup resends or returns to IDLE. Opening the item list sets POPUP_OPEN
 * until that popup calls FinishPopUp. The static mInstance, set in Start and cleared in Close, is
 * what the static Back acts on.
 */
using UnityEngine;

public class PopupCookingStart : PopupController {
	
	/// <summary>
	/// TapStartCooking and TapSelectItem accept input only in IDLE; OnClickClose accepts IDLE or
	/// CREATE_START, so POPUP_OPEN and SERVER_WAIT block closing.
	/// </summary>
	enum eState{
		IDLE,
		POPUP_OPEN,
		SERVER_WAIT,
		CREATE_START,
	}
	
    [SerializeField]
    private GameObject transformObject;                 //担当UIまとめGameObject参照

	/// <summary>
	/// 料理開始の確認するときのボタンのきりかえを表す色の参照
	/// 料理開始時は白い
	/// 料理できない時はグレー
	/// </summary>
	[SerializeField]
	Color colorGlayOut = Color.white;

    [SerializeField]
    private PopupController CookingItemObject;           //厨房選択ウインドウ

	[SerializeField]
	GameObject ShortageGPLabel; //GPが足りない時に表示するラベル

	/// <summary>
	/// Set true at the end of Init and reported to the base class through IsFinishLoad.
	/// </summary>
	public bool isFinishLoad = false;
	
	//---------------------------------------------

    private static PopupCookingStart mInstance;             //インスタンス
    private UILabel mLabelCategoryName;
	
	HomeStateCooking homeStateCooking;              //ステートクラス
	DataEgg.Data mEgg;                              //タマゴデータ
	DataRecipe.Data mRecipe;                        //レシピ
	DataRecipeEgg.Data mRecipeEgg;                  //レシピタマゴ情報
	UIButton button;						        //料理開始ボタン（コライダーOn/Off操作用)

	eState m_eState = eState.IDLE;                  //state

    protected override bool IsFinishLoad()
    {
        return this.isFinishLoad;
    }

    //--------------------------------------------------------
    // Gett/Set
    //--------------------------------------------------------
    private UILabel labelCategoryName {
        // Found by path on first access, then cached.
        get {
            if( this.mLabelCategoryName == null ) {
                this.mLabelCategoryName = this.transform.FindChild( "TransformObject/Category" ).GetComponent<UILabel>();
            }
            return this.mLabelCategoryName;
        }
    }

	//--------------------------------------------------------
	// 初期化
	//--------------------------------------------------------
	public void Init(HomeStateCooking managerObject, DataEgg.Data egg,DataRecipe.Data recipe) 
	{
		// バックキーで終わるように
		BackButtonDispatcher.Add(Back);
		
        this.homeStateCooking = managerObject;
        this.mEgg = egg;
        this.mRecipe = recipe;
		// Looked up by egg id; it supplies both the reward GP and the required GP used below.
		this.mRecipeEgg = DataRecipeEgg.GetRecipeEggDataById( this.mEgg.mId );
		this.m_eState = eState.IDLE;

        // WFS-棚卸し
        //------------------------
        if( globalObject.cacheSave.SetNewCookEggRead( this.mEgg.mId, true )){
            globalObject.cacheSave.ReqSaveLocal();
        }
        //------------------------

        //--------------------------------------------------------
        // UIをいじる処理の箇所.
		Transform trans = this.transform;
		trans.FindChild("TransformObject/MakeCount/Label").GetComponent<UILabel>().text = StaticDataLoader.GetCommonTextByKey("make_egg_count_title");
		trans.FindChild("TransformObject/GP/Label").GetComponent<UILabel>().text        = StaticDataLoader.GetCommonTextByKey("get_egg_gp_title");
		trans.FindChild("TransformObject/Name/LabelName").GetComponent<UILabel>().text  = this.mEgg.mName;
        // No.2222
		trans.FindChild("TransformObject/Name/LabelNumber").GetComponent<UILabel>().text= "No." + this.mEgg.mDictionaryId;
		// "#,0" gives thousands separators and no decimals, e.g. 12345 becomes "12,345GP".
		trans.FindChild("TransformObject/GP/LabelGP").GetComponent<UILabel>().text      = this.mRecipeEgg.mGetGp.ToString("#,0")+"GP";   //獲得GP

		this.labelCategoryName.text = StaticDataLoader.GetCommonTextByKey("dictionary_egg_category") + "：" + StaticDataLoader.GetEggCategoryNameById( this.mEgg.mCategory );

		// Rarity is clamped to GUDETAMA_RARITY_MAX, then stars 1..max are shown up to the grade;
		// e.g. if the max were 5 and rarity 3, stars 1-3 are active and 4-5 hidden.
		int grade = this.mEgg.mRarity;                                                  //レアリティ
		if (grade > Constants.GUDETAMA_RARITY_MAX) {    //MAXを超えた
			grade = Constants.GUDETAMA_RARITY_MAX;
		}
		for (int i=1; i<=Constants.GUDETAMA_RARITY_MAX; i++) {
			if (grade >= i) {
				trans.FindChild("TransformObject/Rarity/Rarity"+i).gameObject.SetActive(true);
			}
			else {
				trans.FindChild("TransformObject/Rarity/Rarity"+i).gameObject.SetActive(false);
			}
		}
		UISprite recipeSprite = trans.FindChild("TransformObject/Gudetama/PivotGude/SpriteGudeTama").GetComponent<UISprite>();
		this.globalObject.atlases.SetSpriteByEggId(recipeSprite,this.mEgg.mId, Atlases.eCharaSpriteType.NORMAL );
		recipeSprite.MakePixelPerfect();
		
		// 皿ありなら皿を表示
		Common.GoSetActive(  Common.GoFindChild( this.gameObject , "TransformObject/Gudetama/Plate" ) , this.mEgg.mIsDish );

		// つくった数
		int eatCount = UserEgg.GetMadeCount(this.mEgg.mId);
		// A made count of 0 shows the not-yet-cooked text instead of a number.
		if(eatCount != 0){
			trans.FindChild("TransformObject/MakeCount/LabelEatCount").GetComponent<UILabel>().text = eatCount.ToString();
		}else{
			// 未作成の場合はしたのテキストを表示
			trans.FindChild("TransformObject/MakeCount/LabelEatCount").GetComponent<UILabel>().text = StaticDataLoader.GetCommonTextByKey("not_yet_cooked");
		}

		trans.FindChild("TransformObject/Rarity/Label").GetComponent<UILabel>().text = StaticDataLoader.GetCommonTextByKey("difficulty");

		// 必要GP
		trans.FindChild("TransformObject/NeedGP").GetComponent<UILabel>().text = StaticDataLoader.GetCommonTextByKey( "fee" ) + "：" + this.mRecipeEgg.mNeedGp.ToString("#,0")+"GP";

        // ---------------------
        // ボタンコントロール
        // ---------------------
		button = trans.FindChild("TransformObject/CookingStartButton").GetComponent<UIButton>();
		// GPが足りていないので料理ができない
		if(this.globalObject.cacheSave.GetNowTotalGP() < this.mRecipeEgg.mNeedGp){
			// 料理開始ボタンを押せなくする
			button.isEnabled = false;
			// 選択した卵の表示をグレーにする
			recipeSprite.color = this.colorGlayOut;
			// GPが足りない時に表示するテキストオブジェクトをアクティブにする
			ShortageGPLabel.SetActive(true);
		}else{
			// GPが足りない時に表示するテキストオブジェクトを非アクティブにする
			ShortageGPLabel.SetActive(false);
			// 卵の表示を白に戻す
			recipeSprite.color = Color.white;
			// 料理開始ボタンを押せるように
			button.isEnabled = true;
		}

        //---------------------------
        // 読み込み完了！
        //
        this.isFinishLoad = true;
	}
	
	//料理スタート開始
	//リクエスト
	public void FinishReqServer(string res_str)
	{
	    // 通信エフェクトを終了する！
	    ConnectionPanel.PlayFinish();
	    // On success, the first self-cooking tutorial flag is set to 1 outside tutorial mode, then
	    // the popup closes and cooking starts.
	    if ( BaseServer.IsSuccess(res_str) ) {
            if( !SceneManager.Search().IsTutorialMode() ){
                globalObject.cacheSave.SetFlagValue(StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.FIRST_COOKING_SELF ),1);
            }

            this.CloseAndCookingStart();
        }
        else {
            // エラーが発生しました、ポップアップを出す！
		    PopupConnectionError.Open( PopupConnectionError.eType.RETRY_CLOSE, res_str, OnChoice, true );
        }
	}

    public void OnChoice( PopupConnectionError.eResult result, PopupConnectionError pce )
    {
        // RETRY sends the same request again and stays in SERVER_WAIT; CLOSE returns to IDLE so
        // start and close work again. Any other result leaves the state unchanged.
        switch( result ) {
        case PopupConnectionError.eResult.RETRY:
            this.RequestCookingStart();
            break;
        case PopupConnectionError.eResult.CLOSE:
            this.m_eState = eState.IDLE;
            break;
        }
    }
	
	/// <summary>
    /// 料理スタート通信切り出し!
    /// 奇跡的に誰にも依存していないので、フレームワークを通さないを選択.
	/// </summary>
	void RequestCookingStart()
	{
		// 通信エフェクト開始!!
		ConnectionPanel.PlayRequest();

		// 通信を開始する
		CookingServer.RequestCookingStart( this.mRecipe.mId , mEgg.mId , this.FinishReqServer );

		// 通信待ちに移行
		this.m_eState = eState.SERVER_WAIT;
	}

	/// <summary>
	/// 料理スタートボタンが押された時の処理
	/// </summary>
	public void TapStartCooking()
	{
		// Taps are ignored unless the cooking manager is in its egg-confirm state and this popup
		// is IDLE, which stops a second request while one is pending.
		if(homeStateCooking.GetCurrentState() != HomeStateCooking.eCOOKING_STATE.GUDETAMA_CONFIRM){ return; }
		if(m_eState != eState.IDLE){ return; }
		
		// GPが足りるか
		if(this.globalObject.cacheSave.GetNowTotalGP() < this.mRecipeEgg.mNeedGp){
			//料理開始不可能
			// 返事無しで戻る
			return;
		}
		
		RequestCookingStart();
	}
	
	/// <summary>
	/// 実際に料理開始を生成するときに呼び出す
	/// </summary>
	void CloseAndCookingStart()
	{
		// 状態をStartGudetamaEffect状態へ。
		this.homeStateCooking.SetCurrentState(HomeStateCooking.eCOOKING_STATE.START_GUDETAMA_EFF);
		
        // 内容物をレシピ内容物のものに変更する
		CookWareKitchenData data = this.homeStateCooking.currentCookWare;
		// Switches the current cookware to cooking this recipe's egg; the finish time is then
		// stamped from the recipe's required seconds.
		data.cooking_state = HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA;
		data.cookingRecipeId = this.mRecipe.mId;
		data.cookingEggId = this.mEgg.mId;
		// 調理終了時刻にレシピのまとまった時間を登録する
		data.SetFinishProcessingTime(this.mRecipe.mNeedSeconds);
		
        // isNew付与が挙動的に気持ち悪いのでアップデート.
        HeaderAccessor.header.UpdateHeader();

        // 料理スタートのアニメーションを開始する
		this.homeStateCooking.PlayCookingAnimation( this.mEgg.mId , data.cookWareId );
		
        // 卵を作成した
        this.m_eState = eState.CREATE_START;
		
		// 自分自身を戻るボタンの操作対象から外す
		BackButtonDispatcher.PopAndExecute();


		//-------------------------------------------------
		// レビューページへのリンクを促すように一回だけ卵を料理したとき出現する
		//-------------------------------------------------
        if ( GameCtrl.GetData().mIsReviewEnable == false )
		{return;}

		// レビューを促すレベルを取得
		int review_mantion_lv = StaticDataLoader.GetConstantById((int)Constants.eConstants.USER_REVIEW_POPUP_LEVEL);
		
		// The review prompt opens at most once. It needs reviews enabled, a configured level other
		// than -1, a user level at or above it, and the completion flag at 0 or less. The flag is
		// set to 1 and saved before the popup opens.
		if(review_mantion_lv == -1){return;} // 念の為にミスっていた場合にリターン.

		// 以下の条件が全て合致する時に出現する
		// ・レビューを促すレベルを超えている
		// ・レビューリンクの問いかけを既に出現させていない
		if(g2User.GetUserData().mLevel >= review_mantion_lv && globalObject.cacheSave.GetFlagValue(Constants.FLAG_COMPLETE_USER_REVIEW) <= 0)
		{
			// 出現フラグを１にする
			globalObject.cacheSave.SetFlagValue(Constants.FLAG_COMPLETE_USER_REVIEW, 1);
			
			// 条件が合致したので出現させる
			globalObject.cacheSave.ReqSaveLocal();
			// レビューリクエストポップアップを出す
			GameObject cur_popup = Resources.Load<PopupController>("Panels/PopupQuestion").OpenByChildAndGetInstance();
		}
	}
	
	/// <summary>
	/// Raises the click item icon event.
	/// </summary>
    public void TapSelectItem()
	{
		// Only from IDLE; POPUP_OPEN then blocks start, close and a second list until
		// PopupCookingItem calls FinishPopUp in its OnDestroy.
		if(m_eState != eState.IDLE){return;}

		// 一時停止
		m_eState = eState.POPUP_OPEN;
	
        // ポップアップ開く.
		GameObject go = CookingItemObject.OpenByChildAndGetInstance();

		PopupCookingItem item = go.GetComponent<PopupCookingItem>();
        // Passing this lets the item popup restore IDLE when it is destroyed.
        item.Init(this.mEgg.mId,this);
	}

	// popupから呼ばれる.
	public void FinishPopUp()
	{
		m_eState = eState.IDLE;
	}

    private void Start() {
        mInstance = this;
    }

	/// <summary>
	/// Static so it can be registered with BackButtonDispatcher; it acts on whichever instance
	/// Start stored last.
	/// </summary>
	public static void Back(){
		mInstance.OnClickClose();
	}

    /// <summary>
    /// クローズ.
    /// </summary>
    public void OnClickClose()
    {
		// Closing is refused while the item list is open or a request is pending. The manager gets
		// the back event before this popup closes.
		if(m_eState != eState.IDLE && m_eState != eState.CREATE_START){ return; }

		// Eventを発生させる
		homeStateCooking.PushEventBackButton ();
	
		this.Close();
	}
	
	/// <summary>
	/// Close
	/// </summary>
	public override void Close() {
		base.Close();
		// Clears the static reference so Back no longer reaches a closed popup.
		mInstance = null;
	}
}
