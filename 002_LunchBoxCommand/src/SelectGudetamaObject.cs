/*
 * Drives one selectable egg button on the recipe's egg selection screen. Init loads the egg, sets
 * its sprite and scale, and sets the NEW, limited, event, made and rarity icons. It blacks out
 * secret eggs that are not open and binds the button to OnClick. SetTarget and
 * IsPopAnimationFinish move it in through HomeAnimationManager and switch to the idle animation
 * once triggered. A tap plays a short bounce; a non-secret egg then blocks input, and Update hands
 * it to HomeStateCooking when the bounce ends.
 */
using UnityEngine;

/// <summary>
/// SelectGudetamaObject
/// </summary>
public class SelectGudetamaObject : GMonoBehaviour
{
    // ゲータマかわいい.
    private const string GUDETAMA_TAP_ANIM_SMALL = "AnimePuni";

    // 参照.
    private HomeStateCooking homeStateCooking;

    // コマンド.
    private HomeAnimationManager animationManager;

    // データ.
    private DataEgg.Data mEgg;

    // レシピタップドアニメーション中とか（bool).
    private bool bColliderOn;

    // 料理タップボタンのスクリプト.
    private UIButton button;

    // ゲータマアニメ.
    private Animation mAnime;

    // 選択したか.
    private bool mIsSelect;
    
    // シークレット判断.
    private bool mIsSecret;

    /// <summary>
    /// 初期化する.
    /// </summary>
    /// <param name="managerObject">Manager object.</param>
    /// <param name="egg_id">Egg identifier.</param>
    /// <param name="base_scale">ベーススケール.</param>
	/// <param name="secret_open">シークレットフラグ.</param>

    public void Init(HomeStateCooking managerObject, int egg_id, float base_scale, bool secret_open) {
        this.homeStateCooking = managerObject;    
        this.animationManager = new HomeAnimationManager();

        this.mIsSelect = false;

        this.mEgg = DataEgg.GetEggDataById( egg_id );

        this.mAnime = this.GetComponent<Animation>();

        //---------------------------------------------
        // 見た目を作る.
        GameObject sprite_go = this.transform.FindChild("TransformObject/SelectRecipeAnimation/Sprite").gameObject;
        UISprite sprite = sprite_go.GetComponent<UISprite>();
        this.globalObject.atlases.SetSpriteByEggId(sprite, this.mEgg.mId, Atlases.eCharaSpriteType.NORMAL);
        sprite.MakePixelPerfect();

        // Final scale is the per-egg recipe scale times base_scale; e.g. 0.8 and 1.5 give 1.2 on x
        // and y, with z kept at 1.
        float scale = StaticDataLoader.GetReipeGudetamaScaleDataById( egg_id ) * base_scale;
        sprite_go.transform.localScale = new Vector3( scale, scale, 1.0f);

        DataRecipeEgg.Data recipe_egg_data = DataRecipeEgg.GetRecipeEggDataById(this.mEgg.mId);
        
        //--------------------
        // NEWアイコン.
        //-------------------
        bool is_new = secret_open;
        // NEW is only possible when secret_open is true, and then only while the egg is not marked
        // read in the cache.
        if( is_new ){
            is_new = !globalObject.cacheSave.IsNewCookEggRead( this.mEgg.mId );
        }

        //-------------------
        // LIMITアイコン.
        //-------------------
        bool is_limit = DataRecipeEgg.IsLimitedEggById( this.mEgg.mId );
        // An egg that is both new and limited shows only the combined icon; otherwise each
        // separate icon follows its own flag.
        if( is_new && is_limit ) {
            Common.GoSetActive(Common.GoFindChild( this.gameObject, "TransformObject/Icons/NewLimitIcon" ), true );
        } else {
            Common.GoSetActive(Common.GoFindChild( this.gameObject, "TransformObject/Icons/NewLimitIcon" ), false );        
            Common.GoSetActive(Common.GoFindChild( this.gameObject, "TransformObject/Icons/NewIcon" ), is_new );        
            Common.GoSetActive(Common.GoFindChild( this.gameObject, "TransformObject/Icons/LimitIcon" ), is_limit );        
        }

        //-----------------------
        // イベントアイコン.
        //-----------------------
        bool is_event =  EventCookingPartyServer.IsTargetEgg( this.mEgg.mId );
        Common.GoSetActive( Common.GoFindChild( this.gameObject, "TransformObject/Icons/EventIcon" ), is_event );
        
        // チェックボックス
        GameObject createdIconGo = Common.GoFindChild( this.gameObject, "TransformObject/Icons/CheckBox/Created" );
        createdIconGo.SetActive( false );

        mIsSecret = false;
		// A secret egg that is not open is drawn black in every button state so its shape can't be
		// seen. mIsSecret makes a tap open a lock popup instead of selecting it.
		if( recipe_egg_data.mDispType == (int)DataRecipeEgg.eDISP_TYPE.SECRET && !secret_open ){
            mIsSecret = true;
            // グレースケール状態にする、食べる系統は不可視状態にしないと見えてしまうので.
            UIButton uibutton = sprite_go.GetComponent<UIButton>();

            sprite.color = Color.black;
            uibutton.defaultColor = Color.black;
            uibutton.pressed = Color.black;
            uibutton.hover = Color.black;
		}

        // The made check box turns on once the egg has been made at least once.
        if (0 < UserEgg.GetMadeCount(this.mEgg.mId))
        {
			createdIconGo.SetActive(true);
        }

        int grade = this.mEgg.mRarity;
        if( grade > Constants.GUDETAMA_RARITY_MAX ) {
            grade = Constants.GUDETAMA_RARITY_MAX;
        }

        // 選択レシピゲータマのアトラスを貼り付け出現場所へ.
	    GameObject rarityPrefab = ABLoader.Load<GameObject>("Scenes/Home/SelectRecipe/Rarity", "Rarity" + grade.ToString("D2") );
        Common.GoSetParent( rarityPrefab, Common.GoFindChild( this.gameObject, "TransformObject/Icons/RarityAttach"));

        //---------------------------------------------
        // 料理ボタンタップ.
        button = sprite_go.GetComponent<UIButton>();
        // Bound by method name, so renaming OnClick breaks the tap.
        EventDelegate.Add(button.onClick, new EventDelegate(this, "OnClick") );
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
		Transform local_transform = this.transform.FindChild("TransformObject");
        this.animationManager.SetTarget( local_transform.gameObject , (Vector2)local_transform.localPosition , targetPosition , Vector2.zero , targetScale , targetTime, delay);
        // Kept until IsPopAnimationFinish sees the start trigger.
        this.bColliderOn = colliderOn;
    }
    
    /// <summary>
    /// 登場アニメーションが終わり制御ができる状態か確認
    /// </summary>
    /// <returns><c>true</c>, if pop animation was finished, <c>false</c> otherwise.</returns>
    public bool IsPopAnimationFinish() {
        
        // On the start trigger, the first child Animator plays the idle animation and the flag
        // stored by SetTarget is applied. The return value says whether the move has finished.
        if (this.animationManager.CheckPlayStartTrigger() )
        {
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

    /// <summary>
    /// GUDETAMAをタップしたイベント.
    /// </summary>
    public void OnClick(){
        // Taps are ignored while any popup is open or while the cooking move blinder is not in its
        // Cooking_MoveIdle state.
        if( SceneManager.Search().sceneRoot.IsOpenPopup() ) {
            return;
        }

        Animator animator = this.homeStateCooking.cookingMoveBlinder.GetComponent<Animator>();
        if( !animator.GetCurrentAnimatorStateInfo(0).IsName("Cooking_MoveIdle") ) {
            return;
        }

        // アニメーションを開始（小さいアニメーション.
        this.mAnime.Play(GUDETAMA_TAP_ANIM_SMALL);

        if( mIsSecret ) {
            GameObject go = Resources.Load<PopupSimpleLock>("Panels/PopupSimpleLock").OpenByChildAndGetInstance();
            PopupSimpleLock popup = go.GetComponent<PopupSimpleLock>();
            popup.Init( PopupSimpleLock.eLockObjectType.SECRET_EGG, mEgg.mId );
        } else {
            this.mIsSelect = true;
            // Input stays blocked until Update sees the bounce animation end.
            this.globalObject.blinderPanel.inputStealer.SetActive(true);
        }
    }

	private void Update() {
        if( this.mAnime == null ) {
            return;
        }

		// The selection goes to HomeStateCooking only after the tap animation stops, and input is
		// released at that moment.
		if( mIsSelect && !this.mAnime.IsPlaying( GUDETAMA_TAP_ANIM_SMALL ) ) {
			this.globalObject.blinderPanel.inputStealer.SetActive( false );
			this.homeStateCooking.ClickEventGudetamaMenu( this.mEgg );
		}
    }
}
