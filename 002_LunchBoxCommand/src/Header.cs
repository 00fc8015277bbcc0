/*
 * Keeps the header's GP, gold egg and level counters in step with saved user data, counting the
 * labels up or down toward each new value. UpdateHeader, or a Reflect method for a single counter,
 * reads the target values, emits a floating difference number and plays the "UpdatingValue"
 * animation. Update then moves each displayed value one step per frame toward its target through
 * UpdateHeaderValue until the two match. Child UI parts are found by hierarchy path on first use
 * and cached.
 */
using UnityEngine;

public class Header : GMonoBehaviour 
{
	/// <summary>
	/// Depth passed to Emit for the floating number; the high-priority value is chosen only by
	/// ReflectGP when asked.
	/// </summary>
	private const int EMIT_DEPTH_DEFAULT = 3000;		//!< デフォルト値
	private const int EMIT_DEPTH_HIGH_PRIORITY = 3005;	//!< 重要度高い版

	private UILabel mGpLabel;
	private UILabel mGoldGpLabel;
	private UILabel mLevelLabel;
	private UILabel mLevelTitleLabel;
	private Animator mGoldAnim;
	private Animator mSilverAnim;
	private Animator mLevelAnim;
	private GameObject mHomeButton;
	private SceneManager mSceneManager;
    private AddedNumberVisualizer mGpAddedNumberVisualizer;
	private AddedNumberVisualizer mGoldAddedNumberVisualizer;
    private AddedNumberVisualizer mLvAddedNumberVisualizer;

	private int mCurrentGp;
	private int mCurrentLevel;
	private int mCurrentGoldEgg;

	private int mTargetGp;
	private int mTargetLevel;
	private int mTargetGoldEgg;

	/// <summary>
	/// Seconds of count-up per character of the difference, used to size the per-frame step.
	/// </summary>
	static readonly private float DRUMROLL_TIME = 0.05f;
	private bool mIsUpdating;

    private UILabel gpLabel
	{
		get{
			if( mGpLabel == null ) { mGpLabel = gameObject.ComponentFindChild<UILabel>( "Header/HeaderUI/GP/LabelValue" ); }
			return mGpLabel;
		}
	}
	
	private UILabel goldGpLabel
	{
		get{
			if( mGoldGpLabel == null ) { mGoldGpLabel = gameObject.ComponentFindChild<UILabel>( "Header/HeaderUI/Gold/LabelValue" ); }
			return mGoldGpLabel;
		}
	}
	
	private UILabel levelLabel
	{
		get{
			if( mLevelLabel == null ) { mLevelLabel = gameObject.ComponentFindChild<UILabel>( "Header/HeaderUI/Lv/LabelValue" ); }
			return mLevelLabel;
		}
	}
	
	private UILabel levelTitleLabel
	{
		get{
			// Unlike the other labels, this one is looked up from the parent transform rather than
			// from this object.
			if( mLevelTitleLabel == null ) { mLevelTitleLabel = transform.parent.FindChild( "Header/HeaderUI/Lv/LabelLevel" ).GetComponent<UILabel>(); }
			return mLevelTitleLabel;
		}
	}
	
	private Animator goldAnim
	{
		get{
			if( mGoldAnim == null ) { mGoldAnim = transform.FindChild( "Header/HeaderUI/Gold" ).GetComponent <Animator> (); }
			return mGoldAnim;
		}
	}
	
	private Animator silverAnim
	{
		get{
			if( mSilverAnim == null ) { mSilverAnim = transform.FindChild( "Header/HeaderUI/GP" ).GetComponent <Animator> (); }
			return mSilverAnim;
		}
	}
	
	private Animator levelAnim
	{
		get{
			if( mLevelAnim == null ) { mLevelAnim = transform.FindChild( "Header/HeaderUI/Lv" ).GetComponent <Animator> (); }
			return mLevelAnim;
		}
	}
	
	private GameObject homeButton
	{
		get{
			if( mHomeButton == null ) { mHomeButton = transform.FindChild( "Footer/HomeButton" ).gameObject; }
			return mHomeButton;
		}
	}
	
	private SceneManager sceneManager
	{
		get{
			if( mSceneManager == null ) { mSceneManager = SceneManager.Search (); }
			return mSceneManager;
		}
	}
	
	private AddedNumberVisualizer gpAddedNumberVisualizer
	{
		get{
			if( mGpAddedNumberVisualizer == null ) { mGpAddedNumberVisualizer = gameObject.ComponentFindChild<AddedNumberVisualizer>( "Header/HeaderUI/GPAddedNumber" ); }
			return mGpAddedNumberVisualizer;
		}
	}
	
	private AddedNumberVisualizer goldAddedNumberVisualizer
	{
		get{
			if( mGoldAddedNumberVisualizer == null ) { mGoldAddedNumberVisualizer = gameObject.ComponentFindChild<AddedNumberVisualizer>( "Header/HeaderUI/GoldAddedNumber" ); }
			return mGoldAddedNumberVisualizer;
		}
	}

	private AddedNumberVisualizer lvAddedNumberVisualizer
	{
		get{
			if( mLvAddedNumberVisualizer == null ) { mLvAddedNumberVisualizer = gameObject.ComponentFindChild<AddedNumberVisualizer>( "Header/HeaderUI/LvAddedNumber" ); }
			return mLvAddedNumberVisualizer;
		}
	}

	private void calcTargetGp ()
	{
		mTargetGp = globalObject.cacheSave.GetNowTotalGP ();
		// Clamped to GP_MAX so the header never counts past it.
		if( mTargetGp > GDUtillity.GP_MAX )	mTargetGp = GDUtillity.GP_MAX;
	}

	private void calcTargetGoldEgg ()
	{
		mTargetGoldEgg = g2User.GetUserData ().mGoldEgg;
		if( mTargetGoldEgg > GDUtillity.GGP_MAX )	mTargetGoldEgg = GDUtillity.GGP_MAX;
	}

	private void calcTargetLevel ()
	{
		mTargetLevel = g2User.GetUserData ().mLevel;
	}
	
	public void UpdateHeader ()
	{
		calcTargetGp ();
		calcTargetGoldEgg ();
		calcTargetLevel ();

		// The floating number is the gap between the new target and the displayed value, e.g.
		// showing 100 with target 250 emits 150.
		if( mTargetGp != mCurrentGp )
		{
			gpAddedNumberVisualizer.Emit( mTargetGp - mCurrentGp, 0, 0.5f, EMIT_DEPTH_DEFAULT );
			silverAnim.Play( "UpdatingValue" );
		}
		if( mTargetGoldEgg != mCurrentGoldEgg )
		{
			goldAddedNumberVisualizer.Emit( mTargetGoldEgg - mCurrentGoldEgg, 0, 0.5f, EMIT_DEPTH_DEFAULT );
			goldAnim.Play( "UpdatingValue" );
		}
		if( mTargetLevel != mCurrentLevel )
		{
			lvAddedNumberVisualizer.Emit( mTargetLevel - mCurrentLevel, 0, 0.5f, EMIT_DEPTH_DEFAULT );
			levelAnim.Play( "UpdatingValue" );
		}
	}

	public void Init()
	{
		// Does nothing, not even activating the header, until global data is initialised.
		if( globalObject.IsInitialized() == false )	return;

		UpdateHeader ();
        if (sceneManager.sceneRoot) {
            // The home button is hidden only when the scene root is named "Home".
            this.homeButton.SetActive(sceneManager.sceneRoot.name != "Home");
        }
        this.gameObject.SetActive(true);
	}

	void Awake()
	{
		// Displayed values start at 0, so the first UpdateHeader counts up from zero.
		goldGpLabel.text	= "0";
		gpLabel.text		= "0";
		levelLabel.text		= "0";
	}

	public bool IsUpdating() {	return mIsUpdating; }

    /// <summary>
    /// Moves current one frame's step toward target and writes it to the label. The step count is
    /// DRUMROLL_TIME × characters in diff × target frame rate; e.g. 0 to 500 at 60 fps: "500" has 3
    /// characters, so 0.05×3×60 = 9 steps of ceil(55.6) = 56, and the label shows 56.
    /// </summary>
    static public int UpdateHeaderValue(int current, int target, UILabel label)
    {
		float diff = target - current;
        float cntAmount = DRUMROLL_TIME * diff.ToString().Length * Application.targetFrameRate;
        float dspNum = diff / cntAmount;
        // Rounds the magnitude up so each step moves at least one unit in the right direction.
        int addNum = (int)Mathf.Ceil(dspNum);
        if (dspNum < 0)
        {
            addNum = (int)Mathf.Ceil(Mathf.Abs(dspNum)) * -1;
        }

        int num = current + addNum;
        // Clamps so the last step lands exactly on the target instead of overshooting it.
        if (target > current)
        {
            if (num > target)
            {
                num = target;
            }
        }
        else if (target < current)
        {
            if (num < target)
            {
                num = target;
            }
        }
        current = num;

        if (current == 0)
        {
            label.text = "0";
        }
        else
        {
            // "#,0" adds thousands separators, e.g. 12345 shows as 12,345.
            label.text = current.ToString("#,0");
        }

        return current;
    }
	
	// Update is called once per frame
	public void Update ()
    {
		// Reset every frame; it becomes true only while some counter still differs from its
		// target.
		mIsUpdating = false;
		// GPが変わっていたら
		if( mTargetGp != mCurrentGp )
		{
			mIsUpdating = true;
			mCurrentGp = UpdateHeaderValue( mCurrentGp, mTargetGp, gpLabel );
		}
		// 金卵が変わっていたら
		if( mTargetGoldEgg != mCurrentGoldEgg )
		{
			mIsUpdating = true;
			mCurrentGoldEgg = UpdateHeaderValue( mCurrentGoldEgg, mTargetGoldEgg, goldGpLabel );
		}
		// levelが変更されていたら
		if( mTargetLevel != mCurrentLevel )
		{
			mIsUpdating = true;
			mCurrentLevel = UpdateHeaderValue( mCurrentLevel, mTargetLevel, levelLabel );
		}
	}

	//!< 反映処理関数(上と一緒)
	public void ReflectGP( float offset_y = 0.0f, float emit_time = 0.5f, bool is_depth_high_priority = false ) 
	{
		// Compares with the previous target rather than the displayed value, so the floating
		// number shows only this change even while an earlier count-up is still running.
		int prev_gp = mTargetGp;
		calcTargetGp();
		// GPが変わっていたら
		if( mTargetGp != prev_gp )
		{
			int emit_depth = EMIT_DEPTH_DEFAULT;
			if( is_depth_high_priority )	emit_depth = EMIT_DEPTH_HIGH_PRIORITY;

			gpAddedNumberVisualizer.Emit( mTargetGp - prev_gp, offset_y, emit_time, emit_depth );
			silverAnim.Play( "UpdatingValue" );
		}
	}

	public void ReflectGoldEgg()
	{
		int prev_gold_egg = mTargetGoldEgg;
		calcTargetGoldEgg();

		// 金卵が変わっていたら
		if( mTargetGoldEgg != prev_gold_egg )
		{
			goldAddedNumberVisualizer.Emit( mTargetGoldEgg - prev_gold_egg, 0, 0.5f, EMIT_DEPTH_DEFAULT );
			goldAnim.Play( "UpdatingValue" );
		}
	}

	public void ReflectLevel()
	{
		int prev_level = mTargetLevel;
		calcTargetLevel();
		
		// levelが変更されていたら
		if( mTargetLevel != prev_level )
		{
			lvAddedNumberVisualizer.Emit( mTargetLevel - prev_level, 0, 0.5f, EMIT_DEPTH_DEFAULT );
			levelAnim.Play( "UpdatingValue" );
		}
	}
	
	public void TopUIOnlyActive ()
	{
		// Hides the bottom background and GP plus point but keeps the header UI shown.
		transform.FindChild ("Header/BGBottom").gameObject.SetActive (false);
		transform.FindChild ("Header/GPPlusPoint").gameObject.SetActive (false);
		transform.FindChild ("Header/HeaderUI").gameObject.SetActive (true);
	}

	public void SetUIActive (bool isActive)
	{
		transform.FindChild ("Header/BGBottom").gameObject.SetActive (isActive);
		transform.FindChild ("Header/GPPlusPoint").gameObject.SetActive (isActive);
		transform.FindChild ("Header/HeaderUI").gameObject.SetActive (isActive);
	}
}
