/*
 * Runs the double-up roulette as a state machine advanced once per frame. Init builds one wheel
 * panel per DataDoubleup row, gathers the GP digit and comma sprites, shows the base GP and hides
 * the footer. Update then moves INIT to OPEN to IDLE, and OnClickButtonStart moves IDLE to
 * SPEED_UP and SPEED_KEEP to SPEED_DOWN. After the arrow rests, the panel under its angle is
 * picked and sent to the server. On success the result animation runs, StartCount counts the GP up
 * to base times the rate, and Close restores the header, sets the tutorial flag, opens the
 * discover step and destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoubleupManager : GMonoBehaviour
{
	/// <summary>
	/// Speeds are degrees per frame, since Update applies them without Time.deltaTime. From rest,
	/// +0.9 per frame passes 35 after 39 frames (35.1) and clamps. From 35, -0.5 per frame drops
	/// below zero after 71 frames.
	/// </summary>
	private const float	MAX_SPEED		=	35f;
	private const float	ACCELL			=	0.9f;
	private const float	DECELERATION	=	0.5f;

	/// <summary>
	/// Once the speed has reached zero, the arrow rests this many seconds of frame time before the
	/// result is chosen.
	/// </summary>
	private const float	STOP_SECOND		=	0.5f;

	private const float	KEEP_SECOND_MIN	=	1.0f;
	private const float	KEEP_SECOND_MAX	=	2.0f;
	
	
	private GameObject						mArrowObject = null;
	
	private List<DataDoubleup.Data>			mDoubleupData = null;
	private HomeStateCooking				mHomeStateCooking = null;
	
	private float							mCurrentTime = 0f;
	private float							mCurrentSpeed = 0f;
	private float							mCurrentAngle = 0f;
	
	/// <summary>
	/// Set by SetResultPanel; its id goes to the server and its icon id picks the result sprite.
	/// </summary>
	private DataDoubleup.Data				mResultPanel = null;
	
	/// <summary>
	/// Last row in data order; it gives the filler colour and is the fallback result when no angle
	/// range matches.
	/// </summary>
	private DataDoubleup.Data				mLastPanel = null;
	
	/// <summary>
	/// Header visibility taken in Init before the INIT frame hides the header; Close restores it.
	/// </summary>
	private bool							mActiveHeaderUI;
	
	private List<UISprite>					mSpriteDigits;	//GPのスプライトリスト
	private List<UISprite>					mSpriteComma;	//GPコンマのスプライトリスト

	public	UITweener						rouletteTween;	// 当たったときのトゥイーン
	public	UITweener						digitTween;		// 数値変化時のトゥイーン
	public	Animator						animator;		// リザルト時のアニメーター

	/// <summary>
	/// Base GP and final GP, the two ends of the count-up animation.
	/// </summary>
	private float							mCountFrom;
	private float							mCountTo;
	/// <summary>
	/// Shared timer: the count-up length in RESULT_COUNT, then the auto-close delay in RESULT_WAIT.
	/// </summary>
	private float							mTimer;
	
	/// <summary>
	/// Count-up lasts 1 s, and the screen closes itself 2 s after the count ends.
	/// </summary>
	private float							mCountTimerMax	= 1f;
	private float							mCloseTimerMax	= 2f;
	public	GameObject						deco;			// 紙吹雪の演出
	public	GameObject						buttonEnd;		// 終了ボタン

	/// <summary>
	/// When assigned, OPEN waits until this object becomes active before allowing input. When null,
	/// IDLE starts on the next frame.
	/// </summary>
	[SerializeField]
	private GameObject						mOpenedFlagObject = null;
	/// <summary>
	/// When null, a successful server result closes at once and skips the result animation and GP
	/// count.
	/// </summary>
	[SerializeField]
	private GameObject						mFinishFlagObject = null;
	[SerializeField]
	private GameObject						mResultAnimationObject = null;
	
	/// <summary>
	/// IDLE, RESULT, RESULT_SERVER_WAIT, RESULT_ANIM and CLOSE do nothing per frame. They change
	/// only through button clicks, the server callback or StartCount.
	/// </summary>
	private eState							m_eState = eState.INIT;
	private enum eState {
		INIT,		/// <初期化
		OPEN,		/// <オープン
		IDLE,		/// <待機
		SPEED_UP,	/// <加速状態
		SPEED_KEEP,	/// <定速状態
		SPEED_DOWN,/// <減速状態
		STOP,			/// <停止
		RESULT,
		RESULT_SERVER_WAIT,	/// <ダブルアップ結果要求
		RESULT_ANIM,		/// <リザルト演出
		RESULT_COUNT,	/// <GPカウント
		RESULT_WAIT,	/// <発表待ち
		CLOSE			/// <ダブルアップ枠を閉じた
	}
	
	/// <summary>
	/// Found by path on first access, then cached.
	/// </summary>
	private GameObject arrowObject
	{
		get {
			if( mArrowObject == null ) {
				mArrowObject = Common.GoFindChild( gameObject, "TransformObject/Anim/Roulette/Touch/Arrow" );
			}
			return mArrowObject;
		}
	}
	
	//-----------------------------------------------------------------------
	/// ダイアログの表示処理
	///	@param[in]	doubleup_id	ダブルアップ枠ID
	///	@return	なし
	//-----------------------------------------------------------------------
	public void Init(int doubleup_id, int base_gp, HomeStateCooking homeStateCooking)
	{
		// The footer is hidden here. The header is hidden one frame later by the INIT step, so the
		// visibility read next is its state before this screen.
		HeaderAccessor.footerObject.SetActive( false ) ;
		mActiveHeaderUI		= HeaderAccessor.headerUIObject.activeSelf ;

		m_eState			= eState.INIT ;
		
		mCurrentTime		= 0f;
		mCurrentSpeed		= 0f;
		mCurrentAngle		= 0f;
		
		mHomeStateCooking	= homeStateCooking;
		// Row order sets both the wheel order and the angle ranges SetResultPanel checks.
		mDoubleupData		= DataDoubleup.GetDoubleupDatasByDoubleupId( doubleup_id );
		GameObject panels = Common.GoFindChild( this.gameObject, "TransformObject/Anim/Roulette/Touch/Panels" );
		
		//========================================
		//GP欄の表示
		//========================================
		mSpriteDigits = new List<UISprite>();
		// Collects "0_digit", "1_digit" and so on until a name is missing. Index 0 is the ones
		// digit, because UpdateDigitSprite fills spriteDigits[i-1] with the 10^(i-1) place.
		int i = 0;
		while(true)
		{
			UISprite sprite = Common.ComponentFindChild<UISprite>( this.gameObject,  "TransformObject/Anim/GP/Digit/Grid/" + i + "_digit" );
			if(sprite == null)	break;
			mSpriteDigits.Add(sprite);
			i++;
		}
		// Commas are collected the same way, stopping at the first missing index.
		mSpriteComma = new List<UISprite>();
		i = 0;
		while(true)
		{
			UISprite sprite = Common.ComponentFindChild<UISprite>( this.gameObject,  "TransformObject/Anim/GP/Digit/Grid/" + i + "_camma" );
			if(sprite == null)	break;
			mSpriteComma.Add(sprite);
			i++;
		}
		
		UpdateDigitSprite(base_gp,mSpriteDigits,mSpriteComma);
		// Count starts at the base GP and ends at mCountTo, set in the server callback.
		mCountFrom = (float)base_gp;// カウント開始地点
		
		mLastPanel = null;
		GameObject panelPrefab = ABLoader.Load<GameObject>( "Prefabs/Kitchen/Doubleup" , "DoubleupPanel" );
		// Each panel starts where the previous ones end. Angles 90, 90 and 180 start at 0, 90 and
		// 180.
		float rotate = 0f;
		foreach( DataDoubleup.Data doubleup_data in mDoubleupData ) {
			// Without the prefab no panel is built, mLastPanel stays null and the filler keeps its
			// colour.
			if( panelPrefab == null ) {
				break;
			}
			//------------------------------
			// パネル作成
			//------------------------------
			GameObject panel = GameObject.Instantiate( panelPrefab ) as GameObject;
			Common.GoSetParent( panel, panels );
			panel.GetComponent<DoubleupPanel>().Init(doubleup_data, rotate);
			rotate += doubleup_data.mAngle;
			
			mLastPanel = doubleup_data;
		}
		
		Object.Destroy(panelPrefab);
		
		//------------------------------
		// ぴかるんの色を変更
		//------------------------------
		if( mLastPanel != null ) {
			// Colour bytes 0–255 are scaled to 0–1, so (255, 51, 0) becomes (1, 0.2, 0).
			UISprite filler = Common.ComponentFindChild<UISprite>( this.gameObject, "TransformObject/Anim/Roulette/Touch/Filler" );
			filler.color = new Color(mLastPanel.mColorR/255f, mLastPanel.mColorG/255f, mLastPanel.mColorB/255f);
		}
		
		//------------------------------
		// ボタン無効化
		// 開けたフラグ待ち
		//------------------------------
		Common.GoSetActive( Common.GoFindChild( this.gameObject, "TransformObject/Anim/Tap2Start" ), true ) ;

		//------------------------------------
		// Tutorial用のポップアップ表示
		//------------------------------------
		string tutorial_flag = StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_DOUBLEUP_END);
		// The tutorial popup opens on each double-up until Close stores flag value 1.
		if(!string.IsNullOrEmpty(tutorial_flag)) {
			if( globalObject.cacheSave.GetFlagValue( tutorial_flag ) != 1 ) {
				GameObject popup = Resources.Load<PopupController>( "Panels/PopupTutorialImage" ).OpenByChildAndGetInstance();
				GameObject img = ABLoader.Load<GameObject>( "Prefabs/Tutorial" , "DoubleupImage" );
				popup.GetComponent<PopupTutorialImage>().Init( img );
			}
		}
	}
	
	//-----------------------------------------------------------------------
	/// スタートボタン押下時の処理
	///	@param[in]	なし
	///	@return	なし
	//-----------------------------------------------------------------------
	public void OnClickButtonStart()
	{
		// One button both starts and stops. Clicks during acceleration, slowing or the result are
		// ignored, and the stop prompt appears only at full speed.
		if( m_eState == eState.IDLE ) {
			Common.GoSetActive( Common.GoFindChild( this.gameObject, "TransformObject/Anim/Tap2Start" ), false ) ;
			
			m_eState = eState.SPEED_UP ;
			globalObject.soundManager.PlaySE("drumroll_A", true);
			
			// Tweenの発火
			BounceRouletteEffect();

		}
		else if( m_eState == eState.SPEED_KEEP ) {
			// Stopping is accepted only from SPEED_KEEP, so the wheel always slows from full
			// speed.
			Common.GoSetActive( Common.GoFindChild( this.gameObject, "TransformObject/Anim/Tap2Stop" ), false ) ;
			m_eState = eState.SPEED_DOWN ;
			globalObject.soundManager.StopSE("drumroll_A");
			globalObject.soundManager.PlaySE("drumroll_finish_B");
						
			// Tweenの発火
			BounceRouletteEffect ();

		}
	}
	
	//-----------------------------------------------------------------------
	/// ダブルアップ終了ボタン押下時処理
	///	@param[in]	なし
	///	@return	なし
	//-----------------------------------------------------------------------
	public void OnClickButtonEnd()
	{
		Close();
	}

	//-----------------------------------------------------------------------
	/// ルーレットを跳ねさせるTween
	///	@param[in]	なし
	///	@return	なし
	//-----------------------------------------------------------------------
	private void BounceRouletteEffect() {
		this.rouletteTween.enabled = true;
		this.rouletteTween.ResetToBeginning ();
		this.rouletteTween.PlayForward ();
	}
	
	//-----------------------------------------------------------------------
	/// GPを跳ねさせるTween
	///	@param[in]	なし
	///	@return	なし
	//-----------------------------------------------------------------------
	private void BounceDigitEffect() {
		this.digitTween.enabled = true;
		this.digitTween.ResetToBeginning ();
		this.digitTween.PlayForward ();
	}

	//-----------------------------------------------------------------------
	/// リザルトリクエスト
	///	@param[in]	なし
	///	@return	なし
	//-----------------------------------------------------------------------
	private void DoubleupResultRequest()
	{
		ConnectionPanel.PlayRequest();	// サーバー通信中のブロックパネル出現
		// The request carries the current cookware id and the chosen panel id.
		// OnFinishedResultRequest takes the reply.
		CookingServer.RequestDaubleUpResult( mHomeStateCooking.CurrentCookWareId, mResultPanel.mId, OnFinishedResultRequest );
	}
	
	//-----------------------------------------------------------------------
	/// リザルトコールバック
	///	@param[in]	res_str	レスポンスデータ
	///	@return	なし
	//-----------------------------------------------------------------------
	private void OnFinishedResultRequest(string res_str)
	{
		ConnectionPanel.PlayFinish();	// サーバー通信中のブロックパネルを退散させる
		// On failure the retry popup's callback re-sends the same request whatever result it
		// passes, and the connection panel opens again.
		if(BaseServer.IsSuccess(res_str)) {
			if(mFinishFlagObject == null) {
				Close();
			} else {
				//------------------------
				// リザルトアニメ番
				//------------------------

				//アニメーションに割り込ませますので表示を確定する.
				UISprite sprite = Common.ComponentFindChild<UISprite>( mResultAnimationObject, "Anim/ResultItem" );
				if(sprite != null) {
					// The icon id is padded to two digits: 3 gives "DoubleupIcon03".
					sprite.spriteName = "DoubleupIcon" + mResultPanel.mIconId.ToString("D2");
					sprite.MakePixelPerfect();
				}

				// The rate stays 1 unless the GameCtrl flag is set and the stored cookware record
				// holds a panel id above 0. Then mGPRate is a percentage: 250 gives 2.5, so a base
				// of 400 counts up to 1000.
				float		gpRate	= 1f;
				UserCookware.Data cwData = UserCookware.GetUserCookWareDataById(mHomeStateCooking.CurrentCookWareId);
				if(GameCtrl.GetData().mIsRouletteDoubleup && cwData.mDoubleupPanelId > 0)
				{
					DataDoubleup.Data doubleup_data = DataDoubleup.GetDoubleupDataByDoubleupPanelId(cwData.mDoubleupPanelId);
					gpRate = doubleup_data.mGPRate / 100f;
				}
				mCountTo = mCountFrom * gpRate;
				deco.SetActive(false);
				// RESULT_ANIM does nothing per frame; the game waits in it until StartCount is
				// called.
				animator.SetTrigger("Finish");
				m_eState = eState.RESULT_ANIM;
			}
		} else {
			PopupConnectionError.Open(PopupConnectionError.eType.RETRY, res_str, (PopupConnectionError.eResult result, PopupConnectionError popup) => {
					DoubleupResultRequest();
			}, true);
		}
	}
	
	public void StartCount()
	{
		// Sets up the count-up: mTimer runs from mCountTimerMax down to zero in RESULT_COUNT.
		m_eState = eState.RESULT_COUNT;
		mTimer   = mCountTimerMax;
		
		BounceDigitEffect ();	// GP表示を跳ねさせる
	}
	
	private void Close()
	{
		// ダブルアップ終了後の処理
		if(m_eState == eState.CLOSE) {
			// Guard so the end button and the auto-close timer cannot both run the close steps.
			return;
		}

		//------------------------------------
		// tutorial result flut
		//------------------------------------
		string tutorial_flag = StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_DOUBLEUP_END);
		if(!string.IsNullOrEmpty(tutorial_flag)) {
			if( globalObject.cacheSave.GetFlagValue( tutorial_flag ) != 1 ) {
				globalObject.cacheSave.SetFlagValue( tutorial_flag, 1 );
			}
		}
		
		// The discover step is started and the header restored before this object is destroyed.
		mHomeStateCooking.InitPopupDiscover();
		m_eState = eState.CLOSE;
		HeaderAccessor.headerUIObject.SetActive( mActiveHeaderUI ) ;
		Object.Destroy( this.gameObject );
	}
	
	
	/// <summary>
	/// The arrow's z rotation is rewritten from mCurrentAngle at the end of every frame, whatever
	/// the state.
	/// </summary>
	private void Update()
	{
		switch( m_eState ) {
		case eState.INIT	:
			// INIT lasts one frame and only hides the header.
			HeaderAccessor.headerUIObject.SetActive( false ) ;
			m_eState = eState.OPEN ;
			break ;
		case eState.OPEN	:
			// オープンしたフラグがある場合はそれを待つ
			if( mOpenedFlagObject != null ) {
				if( mOpenedFlagObject.activeSelf == true ) {
					// The input blocker is turned off when the wheel becomes ready for taps.
					globalObject.blinderPanel.inputStealer.SetActive(false);
					m_eState = eState.IDLE ;
				}
			} else {
				globalObject.blinderPanel.inputStealer.SetActive(false);
				m_eState = eState.IDLE ;
			}
			break ;


		case eState.SPEED_UP:
			// The angle moves by the old speed before the speed changes, and it decreases as the
			// wheel turns.
			AddAngle(-mCurrentSpeed);
			
			//加速処理
			mCurrentSpeed += ACCELL;
			if(mCurrentSpeed > MAX_SPEED)
			{
				mCurrentSpeed = MAX_SPEED;
				m_eState	  = eState.SPEED_KEEP ;

				// The stop prompt appears only here, on reaching full speed.
				Common.GoSetActive( Common.GoFindChild( this.gameObject, "TransformObject/Anim/Tap2Stop" ), true ) ;
			}
			break;
		case eState.SPEED_KEEP:
			AddAngle(-mCurrentSpeed);
			break;
		case eState.SPEED_DOWN:
			AddAngle(-mCurrentSpeed);
			
			//減速
			mCurrentSpeed -= DECELERATION;
			//停止
			if(mCurrentSpeed < 0)
			{
				// Speed is clamped to zero and stays there.
				mCurrentSpeed = 0;
				
				// Rest time builds only on frames where the speed is zero.
				mCurrentTime += Time.deltaTime;
				//指定秒数経った場合
				if(mCurrentTime >= STOP_SECOND)
				{
					m_eState	  = eState.STOP ;
					mCurrentTime  = 0f;
				}
			}
			break;
		case eState.STOP:
			// STOP lasts one frame. It picks the result, sends it, and then waits for the
			// callback.
			SetResultPanel();
			DoubleupResultRequest();
			m_eState	  = eState.RESULT_SERVER_WAIT;
			break;
		case eState.RESULT_ANIM:

			break;
		case eState.RESULT_COUNT:
			// Progress t = 1 - mTimer / mCountTimerMax goes from 0 to 1, eased by SmoothStep. From
			// 400 to 1000, t 0.5 shows 700.
			mTimer -= Time.deltaTime;
			if(mTimer <= 0f) {
				m_eState = eState.RESULT_WAIT;

				deco.SetActive(true);
				buttonEnd.SetActive(true);

				BounceDigitEffect ();	// GP表示を跳ねさせる
				mTimer = mCloseTimerMax;
				// The last frame shows the exact final value rather than the eased one.
				UpdateDigitSprite((int)mCountTo,mSpriteDigits,mSpriteComma);
				globalObject.soundManager.PlaySE(SoundManager.eSEName.MaxComboSuccess.ToString());

			} else {
				// Each frame in between shows the eased, rounded value.
				UpdateDigitSprite((int)Mathf.Round(Mathf.SmoothStep(mCountFrom,mCountTo,(1f - mTimer / mCountTimerMax))),mSpriteDigits,mSpriteComma);
			}
			break;
		case eState.RESULT_WAIT:
			// Counts down the 2 s delay set on entering this state; the end button can close
			// sooner.
			if(mTimer > 0) {
				mTimer -= Time.deltaTime;
				if(mTimer <= 0f) {
					Close();
				}
			}
			break;
		}
		
		//ルーレットの矢印回転
		Common.GoSetLocalEulerAngles(arrowObject, new Vector3(0, 0, mCurrentAngle));
	}
	
	
	private void AddAngle(float addValue)
	{
		// Wraps into 0–360. For example, 10 minus 35 gives -25, which becomes 335.
		mCurrentAngle += addValue;
		
		while(mCurrentAngle < 0)
		{
			mCurrentAngle += 360f;
		}
		
		while(mCurrentAngle > 360f)
		{
			mCurrentAngle -= 360f;
		}
	}
	
	//-----------------------------------------------------------------------
	/// ダブルアップリザルト設定
	///	@param[in]	なし
	///	@return	なし
	//-----------------------------------------------------------------------
	private void SetResultPanel()
	{
		// Walks the cumulative angles and takes the first panel whose upper bound is at or above
		// the arrow angle. With 90, 90 and 180 and an arrow at 200, the bounds 90 and 180 fail and
		// 360 matches the third panel.
		float pivotAngle = 0f;
		foreach( DataDoubleup.Data doubleup_data in mDoubleupData )
		{
			if(mCurrentAngle <= pivotAngle + doubleup_data.mAngle) {
				mResultPanel = doubleup_data;
				break;
			}
			pivotAngle += doubleup_data.mAngle;
		}
		
		// If the angles sum to less than the arrow angle, the last panel is used.
		if(mResultPanel == null)
		{
			mResultPanel = mLastPanel;
		}
	}
	
	//-----------------------------------------------------------------------
	/// GP表示を更新
	///	@param[in]	value		変更後の値
	///	@param[in]	spriteDigits	10の位以降のスプライトリスト
	///	@param[in]	spriteComma		コンマのスプライトリスト
	///	@return	なし
	//-----------------------------------------------------------------------
	private void UpdateDigitSprite(int value, List<UISprite> spriteDigits, List<UISprite> spriteComma)
	{
		// Every digit and comma is hidden first, then only the needed ones are shown.
		if(spriteDigits == null)	return;
		if(spriteComma == null)		return;
		//いったんガベージ
		foreach(UISprite d in spriteDigits	)	d.gameObject.SetActive(false);
		foreach(UISprite c in spriteComma	)	c.gameObject.SetActive(false);
		
		//0の時は0だと表示させておく
		if(value <= 0)
		{
			// Zero or less shows a single "digit_0" in the ones place.
			spriteDigits[0].spriteName = "digit_0";
			spriteDigits[0].gameObject.SetActive(true);
		}
		
		//桁数
		int figureNum = (int)Mathf.Log10((float)value) + 1;
		//コンマ数
		int commaNum  = (figureNum / 3);
		// One comma per full group of three digits, minus one when the count is an exact multiple
		// of three. 12345 has 5 digits and 1 comma; 123456 has 6 digits and 1 comma.
		if( (figureNum % 3) == 0) {
			commaNum--;
		}
		
		//表示
		for(int i = 1; i <= figureNum; i++)
		{
			// Place i holds the digit for 10^(i-1). For 12345 and i = 2, 12345 % 100 = 45 and 45 /
			// 10 = 4.
			UISprite scriptDigit = spriteDigits[i-1];
			int number = value % (int)Mathf.Pow(10,i);	//	10 ^ n
			if(i>1)	number /= (int)Mathf.Pow(10,i-1);	//	10 ^ n + 1
			
			scriptDigit.spriteName = "digit_" + number;
			scriptDigit.gameObject.SetActive(true);
		}
		
		//コンマ
		if(commaNum >= 1)
		{
			// Commas are switched on from index 0 upward, one per group.
			for(int i = 0; i < commaNum; i++)
			{
				spriteComma[i].gameObject.SetActive(true);
			}
		}
	}
}
