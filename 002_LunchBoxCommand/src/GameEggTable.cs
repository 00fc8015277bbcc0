/*
 * Runs the character on the egg table: Init loads the egg record, places and sizes the sprite,
 * loads the drop prefabs and coin emitters, and primes the voice lottery. Update does nothing
 * until Init has set mIsInitialized; after that it restarts the idle animation, adds up tapping
 * time toward the lottery, keeps the smoke object alive and hides the fever marker when the tap
 * item runs out. Tap plays an animation and, once enough tapping time has built up, runs LotSerif,
 * which grants a voice bonus, starts a soy sauce drop or shows a speech bubble. At home, Tap also
 * plays a sound, logs tap GP and spawns a pooled coin. The shared state is the lottery timer
 * fields, talkinggudetama and mActivePorori.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameEggTable : GMonoBehaviour
{

	const string ASSET_BUNDLE_GUDETAMA_ADULT_PATH = "gudetamaadults";
	const string GUDETAMA_ANIM_PATH = "Egg";
	const string GUDETAMA_TAP_ANIM = "Anime";
	const string GUDETAMA_TAP_ANIM_SMALL = "AnimePuni";
	const string GUDETAMA_TAP_ANIM_IDLE = "EggAdultStopAnim";
	const string GUDETAMA_TUTORIAL_ANIM_IDLE = "EggAdultTutorialAnim";
	const string GUDETAMA_PRESS_ANIM = "GudePress";
	const string GO_NAME_TIME_ITEM_FERVER = "Fever";

	/// <summary>
	/// Length of emitterRects as allocated in Init; one slot is filled per child of the loaded
	/// emitter prefab that has a UISprite.
	/// </summary>
	const int EMITTER_MAX = 8;

	[System.Serializable]
	class EmitterRect
	{
		public float bottom;
		public float left;
		public float top;
		public float right;

		public void Set( float _bottom, float _left, float _top, float _right )
		{
			bottom = _bottom;
			left = _left;
			top = _top;
			right = _right;
		}
	}

	private GameObject mTableGudetamaAnim;
	/// <summary>
	/// Looked up lazily and cached; Unity's null check runs the search again if the cached object
	/// was destroyed.
	/// </summary>
	private GameObject tableGudetamaAnimObj
	{
		get
		{
			if( mTableGudetamaAnim == null )
			{
				mTableGudetamaAnim = Common.GoFindChild( gameObject, "GudeAdult" );
			}
			
			return mTableGudetamaAnim;
		}
	}

	[SerializeField]
	private Animation gudetamaAnimations;
	[SerializeField]
	private string tapAnimKey;
	[SerializeField]
	private string tapAnimSmallKey;
	[SerializeField]
	private int tapNum;

	[SerializeField]
	private DataEgg.Data mEgg;


	private GameObject mPivot;
	private GameObject pivot
	{
		get
		{
			if( mPivot == null )
			{
				mPivot = Common.GoFindChild( gameObject, "GudeAdult/Pivot" );
			}

			return mPivot;
		}
	}

	private const string GO_PORORI_ATTACH = "PororiParent/PrefabAttach";
	private const string GO_PORORI_HEAVEN_POOL = "PororiParent/HeavenAttach";

	private UISprite mGudeSprite;
	/// <summary>
	/// Sprite1 under the pivot is the character sprite that gets resized, tinted and given the tap
	/// collider.
	/// </summary>
	private UISprite gudeSprite
	{
		get
		{
			if( mGudeSprite == null )
			{
				mGudeSprite = pivot.transform.FindChild("Sprite1").GetComponent<UISprite>();
			}
			
			return mGudeSprite;
		}
	}

    private GameObject mStartFeverSign;
	private GameObject startFeverSign
	{
		get
		{
			if( mStartFeverSign == null )
			{
				mStartFeverSign = transform.FindChild("StartFeverSign").gameObject;
			}

			return mStartFeverSign;
		}
	}

	private GameObject serifSpawn;

	private BoxCollider gudeCollider;

	/// <summary>
	/// Set by CreateSerifEffect and cleared by Init; while true, LotSerif at home skips the random
	/// serif.
	/// </summary>
	public bool IsDisplaySerif;

	private Pool getCoinPool;

	private bool mIsInitialized;
	public bool IsInitialized {get{return mIsInitialized;}}
	public bool test{private set; get;}

	private bool bIsHome;
	private bool mIsTapItemTime;

	private bool mIsSmokeSoySauceEnable = false;

	/// <summary>
	/// Seconds of tapping added up so far and the target that triggers the next lottery; both are
	/// set by ResetVoiceLotSecond.
	/// </summary>
	private float mCurrVoiceLotSecond;
	private float mTargetVoiceLotSecond;
	private int mVoiceLotIndex;
	/// <summary>
	/// Multipliers from active GP events; they are reset to 1 before each calculation so an ended
	/// event does not carry over.
	/// </summary>
	private int mEventTapGPRate = 1;
	private int mEventVoiceGPRate = 1;

	[SerializeField]
	private EmitterRect[] emitterRects;


	private GameObject mCoinPrefab;
	private GameObject coinPrefab
	{
		get
		{
			if( mCoinPrefab == null )
			{
				mCoinPrefab = (GameObject)Resources.Load("Scenes/Home/GetCoin");
			}
			
			return mCoinPrefab;
		}
	}

	private GameObject mSerifEffectPrefab;
	private GameObject serifEffectPrefab
	{
		get
		{
			if( mSerifEffectPrefab == null )
			{
				mSerifEffectPrefab = (GameObject)Resources.Load("Scenes/Home/EggSerif");
			}
			
			return mSerifEffectPrefab;
		}
	}

	private HomeColliderOverride mHomeColliderOverride;
	private HomeColliderOverride homeColliderOverride
	{
		get
		{
			if( mHomeColliderOverride == null )
			{
				mHomeColliderOverride = Common.ComponentFindChild<HomeColliderOverride>( SceneManager.Search().sceneRoot.gameObject, "Kitchen/Camera(00)Main/2DOpacity/Panel(18)UI/HomeColliderOverride" );
			}

			return mHomeColliderOverride;
		}
	}

	private HomeMoveController mHomeMoveController;
	private HomeMoveController homeMoveController
	{
		get
		{
			if( mHomeMoveController == null )
			{
				mHomeMoveController = SceneManager.Search().sceneRoot.transform.FindChild( "MoveController" ).GetComponent<HomeMoveController>();
			}
			
			return mHomeMoveController;
		}
	}

	private SceneHome mSceneHome;
	private SceneHome sceneHome
	{
		get
		{
			if( mSceneHome == null )
			{
				mSceneHome = GameObject.FindGameObjectWithTag("SceneRoot").GetComponent<SceneHome>();
			}

			return mSceneHome;
		}
	}

	private SoySauceColliderOverride mSoySauceColliderOverride;
	private SoySauceColliderOverride soySauceColliderOverride
	{
		get
		{
			if( mSoySauceColliderOverride == null )
			{
				mSoySauceColliderOverride = Common.ComponentFindChild<SoySauceColliderOverride>( sceneHome.gameObject, "Kitchen/Camera(00)Main/2DOpacity/Panel(18)UI/SoySauceColliderOverride" );
			}

			return mSoySauceColliderOverride;
		}
	}

	/// <summary>
	/// Each entry is built through one constructor only, so exactly one of mVoiceData or mData is
	/// set; SoySoucePororing relies on this to split voice-linked drops from weighted tap drops.
	/// </summary>
	class DataPorori
	{
		public GameObject mGo;
		public s_voice_soy_sauce_drop.Record mVoiceData;
		public s_soy_sauce_drop.Record mData;

		public DataPorori( GameObject go, s_voice_soy_sauce_drop.Record voice_data )
		{
			mGo = go;
			mVoiceData = voice_data;
		}

		public DataPorori( GameObject go, s_soy_sauce_drop.Record data )
		{
			mGo = go;
			mData = data;
		}
	}

	/// <summary>
	/// The drop chosen last; IsSoySoucePororing uses it to decide whether a drop is still showing.
	/// </summary>
	private DataPorori mActivePorori;

	private List<DataPorori> mPororiLists = new List<DataPorori>();

	/// <summary>
	/// Builds one inactive instance per voice record and per tap record, then sets each instance's
	/// PororiPer from event_rate while any porori event is active, or from normal_rate otherwise.
	/// </summary>
	private void initPorori()
	{
		GameObject go_porori_attach = Common.GoFindChild( gameObject, GO_PORORI_ATTACH );
		// Without the attach point it returns before the list is cleared, so the entries from an
		// earlier call stay.
		if( !go_porori_attach ) { return; }
		// Runs before loading, so a repeated Init starts from an empty attach point instead of
		// stacking copies.
		Common.GoKillChild( go_porori_attach );

		List<DataEvent.Data> event_datas = DataEvent.GetEnableDatas( DataEvent.eEVENT_CATEGORY.PORORI_EVENT );

		mPororiLists.Clear();

		//Voice
		List<s_voice_soy_sauce_drop.Record> voice_datas = StaticDataLoader.GetVoiceSoySauceDropDatas();
		foreach( s_voice_soy_sauce_drop.Record d in voice_datas )
		{
			GameObject porori_voice = Common.GoLoadPrefab( go_porori_attach, d.prefab_name, Common.eUserLayer.MAIN_2D );
			if( !porori_voice ) { continue; }

			mPororiLists.Add( new DataPorori( porori_voice, d ) );
			Common.GoSetActive( porori_voice, false );

			SoySauce porori_voice_soy_sauce = porori_voice.GetComponent<SoySauce>();
			if( !porori_voice_soy_sauce ) { porori_voice_soy_sauce = porori_voice.AddComponent<SoySauce>(); }
			if( porori_voice_soy_sauce ) 
			{ 
				if( event_datas.Count != 0 )
				{
					porori_voice_soy_sauce.PororiPer = d.event_rate; 
				}
				else
				{
					porori_voice_soy_sauce.PororiPer = d.normal_rate; 
				}
			}
		}

		//Tap
		List<s_soy_sauce_drop.Record> tap_datas = StaticDataLoader.GetSoySauceDropDatas();
		foreach( s_soy_sauce_drop.Record d in tap_datas )
		{
			GameObject porori_tap = Common.GoLoadPrefab( go_porori_attach, d.prefab_name, Common.eUserLayer.MAIN_2D );
			if( !porori_tap ) { continue; }
			
			mPororiLists.Add( new DataPorori( porori_tap, d ) );
			Common.GoSetActive( porori_tap, false );

			//ヘブン呼び出し演出はプール
			if( d.is_heaven != 0 ){ continue; }

			SoySauce porori_tap_soy_sauce = porori_tap.GetComponent<SoySauce>();
			if( !porori_tap_soy_sauce ) { porori_tap_soy_sauce = porori_tap.AddComponent<SoySauce>(); }
			if( porori_tap_soy_sauce ) 
			{ 
				if( event_datas.Count != 0 )
				{
					porori_tap_soy_sauce.PororiPer = d.event_rate; 
				}
				else
				{
					porori_tap_soy_sauce.PororiPer = d.normal_rate; 
				}
			}
		}

		// mGoHeavenPool is assigned only here, and the component is added so SoySoucePororing and
		// ExecuteSoySauceHeaven can find a SoySauceHeaven on it.
		mGoHeavenPool = Common.GoFindChild( gameObject, GO_PORORI_HEAVEN_POOL );
		if( mGoHeavenPool )
		{
			SoySauceHeaven heaven_anim = mGoHeavenPool.GetComponent<SoySauceHeaven>();
			if( !heaven_anim ){heaven_anim = mGoHeavenPool.AddComponent<SoySauceHeaven>();}
		}
	}

	/// <summary>
	/// Points the soy sauce collider override at the shown drop and its sprite child, so touches
	/// reach the drop rather than the character.
	/// </summary>
	private void setPorori( GameObject go_porori )
	{
		soySauceColliderOverride.SoySauceObject = go_porori;
		soySauceColliderOverride.SoySauceColliderObject = Common.GoFindChild( go_porori, "Anim/TransformObject/Sprite" );
	}

	private void destroyPorori()
	{
		foreach( DataPorori d in mPororiLists )
		{
			Common.GoKill( d.mGo );
		}

		mPororiLists.Clear();
	}
	
	/// <summary>
	/// Tap starts a 0.2 second override, so this stays true briefly after each tap; Update counts
	/// lottery time only while it is true.
	/// </summary>
	public bool IsTapping()
	{
		if( homeColliderOverride != null )
		{
			return homeColliderOverride.IsOverriding();
		}

		return false;
	}

	public bool IsPress()
	{
		return bIsPress;
	}

	/// <summary>
	/// 卵ID、タッチ可能フラグを受けて、初期化を開始する
	/// </summary>
	public void Init( int egg_id, bool isHome, bool isTutrial = false )
	{
		gudetamaAnimations = tableGudetamaAnimObj.GetComponent<Animation>();

		bIsHome = isHome;
		mEgg = DataEgg.GetEggDataById( egg_id );

		IsDisplaySerif = false;

		initPorori();

		gudeSprite.gameObject.layer = gameObject.layer;
		// The egg record supplies a per-egg offset for the sprite inside the pivot.
		gudeSprite.transform.localPosition = new Vector3(mEgg.mOffsetX, mEgg.mOffsetY, 0);
		
		globalObject.atlases.SetSpriteByEggId( gudeSprite, mEgg.mId, Atlases.eCharaSpriteType.NORMAL );
		gudeSprite.MakePixelPerfect();

		mIsSmokeSoySauceEnable = false;
		if( bIsHome )
		{
			string key_name = StaticDataLoader.GetTutorialFlagNameById( (int)TSceneIds.eFlagID.UNLOCK_SMOKE_SOYSAUCE );
			mIsSmokeSoySauceEnable = globalObject.cacheSave.GetFlagValue( key_name ) > 0;
		}

		// The egg's animation id gets two digits, so mAnimeId 7 gives the clip "Anime07".
		tapAnimKey = GUDETAMA_TAP_ANIM + mEgg.mAnimeId.ToString("D2");
		tapAnimSmallKey = GUDETAMA_TAP_ANIM_SMALL;

		serifSpawn = transform.FindChild( "SerifSpawn" ).gameObject;

		gudeCollider = gudeSprite.gameObject.GetComponent<BoxCollider>();
		gudeSprite.gameObject.GetComponent<GudetamaSprite>().Init(this);
		// The character collider is enabled only at home, so taps on it elsewhere are not picked
		// up.
		if(isHome)
		{
			gudeCollider.enabled = true;
		}
		else
		{
			gudeCollider.enabled = false;
		}

		SetColliderSize( mEgg );

		SetPlate();

		if( bIsHome )
		{
			// The coin pool exists only at home; TapGPProcess is reached only from the home branch
			// of Tap.
			getCoinPool = Pool.GetObjectPool( coinPrefab );
			getCoinPool.prepareCount = 20;
		}

		talkinggudetama = false;
		Animation thisAnim = gudetamaAnimations;
		thisAnim.Play(tapAnimSmallKey);

		emitterRects = new EmitterRect[EMITTER_MAX];
		GameObject emitters = null;
		string path = null;

        // The emitter set is picked by sprite height: 360 gives LL, 320 gives L, 200 gives M, and
        // 120 gives S.
        if( gudeSprite.height >= 350 )
        {
			path = "Scenes/Home/Emitters/LLEmitters";
		}
        else if( gudeSprite.height >= 300 )
        {
			path = "Scenes/Home/Emitters/LEmitters";
		}
        else if( gudeSprite.height >= 150 )
        {
			path = "Scenes/Home/Emitters/MEmitters";
		}
		else
		{
			path = "Scenes/Home/Emitters/SEmitters";
		}

		emitters = GL3UIUtility.LoadPrefab( path, transform, "Emitters" );

		emitters.transform.localScale = Vector3.one;
		
		// The child index is used as the slot index, so a child with no UISprite leaves its slot
		// null.
		for(int i = 0; i < emitters.transform.childCount; i++)
		{
			
			UISprite charaUI = emitters.transform.GetChild(i).GetComponent<UISprite>();
			
			if (charaUI == null)
			{
				continue;
			}
			emitterRects[i] = new EmitterRect();

			// NGUI localCorners index 0 is bottom-left and index 2 is top-right, so adding the
			// local position gives the sprite's span in the emitter parent's space.
			emitterRects[i].Set( 
			                    charaUI.transform.localPosition.x + charaUI.localCorners[0].x, 
			                    charaUI.transform.localPosition.y + charaUI.localCorners[0].y, 
			                    charaUI.transform.localPosition.x + charaUI.localCorners[2].x, 
			                    charaUI.transform.localPosition.y + charaUI.localCorners[2].y );
		}

		mIsTapItemTime = false;
		// The fever marker shows while the tap item's expiry is still ahead; Update hides it once
		// that time has passed.
		if( g2User.GetUserData().mGetTapItemUseTime >= GameCtrl.GetNowDateTime() )
		{
			Common.GoFindChild( gameObject, GO_NAME_TIME_ITEM_FERVER ).SetActive(true);
			mIsTapItemTime = true;
		}

		// Starting at index 0 makes the first target come from the first record;
		// ResetVoiceLotSecond then moves the index to 1.
		mVoiceLotIndex = 0;

		bIsPress = false;
		ResetVoiceLotSecond();

		InitTSceneTapNum();

		mIsInitialized = true;
		globalObject.soundManager.SetEggSerifVoice( mEgg.mId, false );
	}

	/// <summary>
	/// Swaps only the sprite and its offset; mEgg, tapAnimKey, the collider and the emitters keep
	/// the values from Init.
	/// </summary>
	public void ChangeGudetamaSprite(int egg_id)
	{
		DataEgg.Data chenge_egg_data = DataEgg.GetEggDataById(egg_id);
		gudeSprite.transform.localPosition = new Vector3(chenge_egg_data.mOffsetX, chenge_egg_data.mOffsetY, 0);
		globalObject.atlases.SetSpriteByEggId( gudeSprite, egg_id, Atlases.eCharaSpriteType.NORMAL );
		gudeSprite.MakePixelPerfect();

		Animation thisAnim = gudetamaAnimations;
		thisAnim.Play(tapAnimSmallKey);
	}

	/// <summary>
	/// Draws the next lottery target from the current record, then advances the index and clamps it
	/// to the last record. With three records, the index goes 0, 1, 2, 2 while tapping continues,
	/// and Update sets it back to 0 when tapping stops.
	/// </summary>
	private void ResetVoiceLotSecond()
	{
		s_tap_voice_second.Record data = StaticDataLoader.s_TapVoiceSecond.records[ mVoiceLotIndex ];

		// Random.Range with ints excludes max, so min 2 and max 5 give a target of 2, 3 or 4
		// seconds.
		int rand = Random.Range( data.min, data.max );
		mTargetVoiceLotSecond = rand;
		mCurrVoiceLotSecond = 0;

		mVoiceLotIndex ++;
		if( mVoiceLotIndex >= StaticDataLoader.s_TapVoiceSecond.records.Count )
		{
			mVoiceLotIndex = StaticDataLoader.s_TapVoiceSecond.records.Count -1;
		}
	}

	/// <summary>
	/// A black tint shows the character as a silhouette; white shows its normal colours.
	/// </summary>
	public void SetDiscoverd(bool flag)
	{
		if(flag)
		{
			gudeSprite.color = Color.white;
		}
		else
		{
			gudeSprite.color = Color.black;
		}
	}

	private bool bTutorialMotion = false;
	/// <summary>
	/// Tap clears this flag and resets the pivot rotation, so the tutorial idle stops on the first
	/// tap.
	/// </summary>
	public void SetTutorialMotion()
	{
		bTutorialMotion = true;
		gudetamaAnimations.Play(GUDETAMA_TUTORIAL_ANIM_IDLE);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		if(mIsInitialized)
		{
			// アニメーションが終わっていたら、通常のアニメを再生しなおす
			Animation tWorkAnime = gudetamaAnimations;
			// The idle clip is restarted only when nothing is playing and the character is not
			// pressed.
			if( tWorkAnime && !tWorkAnime.isPlaying && !bIsPress )
			{
				if( bTutorialMotion )
				{
					tWorkAnime.Play(GUDETAMA_TUTORIAL_ANIM_IDLE);
				}
				else
				{
					tWorkAnime.Play(GUDETAMA_TAP_ANIM_IDLE);
				}
			}

			if( IsTapping() )
			{
				// Time spent in the talk or heaven animation does not count toward the next
				// lottery.
				if( !talkinggudetama )
				{
					mCurrVoiceLotSecond += Time.deltaTime;
				}

			}
			else if( mCurrVoiceLotSecond > 0 ) // Tap が終了した
			{
				mVoiceLotIndex = 0;
				ResetVoiceLotSecond();
			}

			if( mIsSmokeSoySauceEnable )
			{
				CreateSmokeSerifCheck();
			}

			if( mIsTapItemTime &&
			   g2User.GetUserData().mGetTapItemUseTime < GameCtrl.GetNowDateTime() )
			{
				Common.GoFindChild( gameObject, GO_NAME_TIME_ITEM_FERVER ).SetActive(false);
				mIsTapItemTime = false;
			}
		}
	}

	private void OnDestroy()
	{
		destroyPorori();
	}

	/// <summary>
	/// Returns true only when the heaven effect started. A normal drop is shown but still returns
	/// false, so LotSerif also shows the bubble for it. Nothing starts while an earlier drop is
	/// still showing.
	/// </summary>
	public bool SoySoucePororing( int serif_id )
	{
		if( IsSoySoucePororing() ) { return false; }

		mActivePorori = null;

		// A drop linked to this serif's voice id wins outright, with no random draw.
		List<DataPorori> voice_contents = mPororiLists.FindAll(pl => pl.mVoiceData != null);
		foreach( DataPorori d in voice_contents )
		{
			if( d.mVoiceData.voice_id == serif_id )
			{
				mActivePorori = d;
				break;
			}
		}

		if( mActivePorori == null )
		{
			// The weighted draw runs only in tutorial mode or when GDUtillity allows a random
			// drop.
			if( !SceneManager.Search().IsTutorialMode() && 
			    !GDUtillity.IsCanSoySaucePororiRandom() )
			{
				return false;
			}

			DataItem.Data soy_sauce_heaven_item = null;
			bool is_appear_soy_sauce_heaven = false;
			// While the heaven item time lasts, every heaven record gets extra weight from the
			// item's mEffParam2.
			if( g2User.GetUserData().mGetSoySauceHeavenItemTime > GameCtrl.GetNowDateTime() )//ヘブン時間
			{
				soy_sauce_heaven_item = DataItem.GetItemDataByEffType( (int)DataItem.eEFF_TYPE.SOY_SAUCE_HEAVEN_UP );
				is_appear_soy_sauce_heaven = true;
			}

			//ここでランダムする
			List<DataPorori> tap_contents = mPororiLists.FindAll(pl => pl.mData != null);

			// Weighted pick: weights 60 and 40 with a heaven bonus of 50 on the second give a
			// total of 150. A seed of 70 fails 70<60 and drops to 10, then 10<90 picks the second.
			int total_weight = 0;
			foreach( DataPorori d in tap_contents )
			{
				total_weight += d.mData.weight;

				if( is_appear_soy_sauce_heaven &&
				   d.mData.is_heaven != 0 &&
				   soy_sauce_heaven_item != null )
				{
					total_weight += soy_sauce_heaven_item.mEffect.mEffParam2;
				}
			}

			int seed = Common.RandGet( total_weight );
			int add_weight = 0;
			foreach( DataPorori d in tap_contents )
			{
				add_weight = 0;

				if( is_appear_soy_sauce_heaven &&
				   d.mData.is_heaven != 0 )
				{
					add_weight = soy_sauce_heaven_item.mEffect.mEffParam2;
				}

				if( seed < d.mData.weight + add_weight )
				{
					mActivePorori = d;
					break;
				}
				else
				{
					seed -= d.mData.weight + add_weight;
				}
			}
		}

		if( mActivePorori == null ) { return false; }

		GameObject go_porori = mActivePorori.mGo;
		if( !go_porori ) { return false; }
		
		//ヘブンpool呼び出し
		if( mActivePorori.mData != null && mActivePorori.mData.is_heaven != 0 )
		{
			// While HideAndSeekController reports an appearance, a heaven pick shows nothing and
			// returns false.
			if( !HideAndSeekController.IsAppearance() &&
			    mGoHeavenPool ) 
			{
				mSoySauceHeaven = mGoHeavenPool.GetComponent<SoySauceHeaven>();

				if( mSoySauceHeaven )
				{
					List<DataEvent.Data> event_datas = DataEvent.GetEnableDatas( DataEvent.eEVENT_CATEGORY.PORORI_EVENT );
					int event_rate = 0;
					if( event_datas.Count != 0 )
					{
						event_rate = mActivePorori.mData.event_rate;
					}
					else
					{
						event_rate = mActivePorori.mData.normal_rate;
					}
					
					// The false flag separates this lottery path from ExecuteSoySauceHeaven, which
					// passes true.
					mSoySauceHeaven.Beginning( go_porori, event_rate, false );
					
					HeavenGetStart();
					return true;
				}
			}
			return false;
		}
		
		setPorori( go_porori );
		SoySauce porori_soy_sauce = go_porori.GetComponent<SoySauce>();
		if( porori_soy_sauce )
		{
			go_porori.SetActive(true);
			porori_soy_sauce.Appear();
		}

		return false;
	}

	//ヘブン演出直接呼び出し
	public void ExecuteSoySauceHeaven()
	{
		mActivePorori = mPororiLists.Find( pl => ( pl.mData != null && pl.mData.is_heaven != 0 ) );
		
		if( mActivePorori == null ) { return; }

		GameObject go_porori = mActivePorori.mGo;
		if( !go_porori ) { return; }
		
		//ヘブンpool呼び出し
		if( mActivePorori.mData != null && mActivePorori.mData.is_heaven != 0 )
		{
			if( mGoHeavenPool ) 
			{
				mSoySauceHeaven = mGoHeavenPool.GetComponent<SoySauceHeaven>();
				
				if( mSoySauceHeaven )
				{
					List<DataEvent.Data> event_datas = DataEvent.GetEnableDatas( DataEvent.eEVENT_CATEGORY.PORORI_EVENT );
					int event_rate = 0;
					if( event_datas.Count != 0 )
					{
						event_rate = mActivePorori.mData.event_rate;
					}
					else
					{
						event_rate = mActivePorori.mData.normal_rate;
					}
					
					mSoySauceHeaven.Beginning( go_porori, event_rate, true );
					
					//タップアニメーションの動きをストップ
					gudetamaAnimations.Stop();
					gudetamaAnimations.Play( "HeavenStart" );
					
					//触れる状態にしない
					talkinggudetama = true;
				}
			}
			return;
		}
	}

	private GameObject mGoHeavenPool;
	private SoySauceHeaven mSoySauceHeaven;

	public void HeavenGetStart()
	{
		if( mSoySauceHeaven != null )
		{
			mSoySauceHeaven.HeavenGetStart();
		}
	}

	/// <summary>
	/// A heaven drop counts as running while the heaven pool has children; a normal drop counts as
	/// running while its instance is active.
	/// </summary>
	public bool IsSoySoucePororing()
	{
		if( mActivePorori == null ) { return false; }

		if( mActivePorori.mData != null && mActivePorori.mData.is_heaven != 0 )
		{
			if( !mGoHeavenPool ) 
			{
				return false;
			}
			
			return ( mGoHeavenPool.transform.childCount != 0 );
		}

		GameObject go_porori = mActivePorori.mGo;
		if( !go_porori ) { return false; }

		return ( go_porori.activeSelf );
	}

	/// <summary>
	/// True while the talk or heaven clip plays; it blocks both the lottery and lottery time.
	/// </summary>
	private bool talkinggudetama;

	private int tSceneTapnum;

	public int GetTSceneTapNum()
	{
		return tSceneTapnum;
	}

	public void InitTSceneTapNum()
	{
		tSceneTapnum = 0;
	}

	private bool mIsHeaven;
	/// <summary>
	/// Resets the timer first, so every attempt starts a new countdown whether or not a serif
	/// shows. Away from home it always draws; at home it needs non-tutorial mode, no serif on
	/// screen and GDUtillity's random gate. It returns true whenever a draw happened.
	/// </summary>
	private bool LotSerif()
	{
		mIsHeaven = false;

		ResetVoiceLotSecond();

		if( ( !SceneManager.Search().IsTutorialMode() &&
		     !IsDisplaySerif &&
		     GDUtillity.IsCanSaySerifRandom() ) ||
		   !bIsHome )
		{
			int serif_id = 0;

			serif_id = GDUtillity.GetRandomSerif( mEgg, false );

			//レア特殊台詞ｂ
			DataItem.Data rapis_serif_b = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.RARE_UNIQUE_SERIF_OPEN);
			// Without the RARE_UNIQUE_SERIF_OPEN item, a rare unique draw falls back to the
			// ordinary unique voice.
			if ( !UserItem.IsHave( rapis_serif_b.mId ) && serif_id == mEgg.mRareUniqueVoiceId)
			{
				serif_id = mEgg.mUniqueVoiceId;
			}

			// When the bonus opened the first-time popup, neither a drop nor a bubble is shown.
			if( !GetSerifBonus( serif_id ) )
			{
				if( !SoySoucePororing( serif_id ) )
				{
					CreateSerifEffect( serif_id );
				}
                else
                {
                    //しょうゆポロリ だった
					mIsHeaven = true;
                }
			}
			
			return true;
		}

		return false;
	}

	private bool bIsPress = false;
	/// <summary>
	/// While bIsPress is true, Update does not restart the idle clip over the press animation.
	/// </summary>
	public void Press( bool isPress )
	{
		bIsPress = isPress;

		if( isPress )
		{
			gudetamaAnimations.Play( GUDETAMA_PRESS_ANIM );
		}
	}

	/// <summary>
	/// ドラッグから離れた時の処理
	/// </summary>
	public void OnDragOut()
	{

	}

	/// <summary>
	/// ドラッグ終了（16フレーム待っても反応がない時）の処理
	/// </summary>
	public void OnTappingFinish()
	{
		globalObject.cacheSave.ReqSaveLocal();
	}


	/// <summary>
	///   tap実行
	/// </summary>
	public void Tap()
	{
		//スワイプしてなかったら
		if( homeMoveController.IsSwiping() )
		{
			return;
		}

		if( bTutorialMotion )
		{
			bTutorialMotion = false;
			pivot.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}

		//チュートリアルのカウント
		if( SceneManager.Search().IsTutorialMode() )
		{
			tSceneTapnum ++;
		}

		Animation thisAnim = gudetamaAnimations;
		if( thisAnim != null )
		{
			talkinggudetama = thisAnim.IsPlaying( tapAnimKey );
			if( !talkinggudetama )
			{
				talkinggudetama = thisAnim.IsPlaying( "HeavenStart");
			}
		}

		if( !talkinggudetama )
		{
			bool is_voice_lot = false;

			if( mCurrVoiceLotSecond >= mTargetVoiceLotSecond )
			{
				is_voice_lot = LotSerif();
				if( is_voice_lot )
				{
					if( thisAnim != null )
					{
						if( !mIsHeaven )
						{
							thisAnim.Stop();
							thisAnim.Play( tapAnimKey );
							talkinggudetama = true;
						}
						else
						{
							thisAnim.Stop();
							thisAnim.Play( "HeavenStart" );
							talkinggudetama = true;
						}
					}
				}
			}

			// Covers both a timer that has not expired and a lottery that LotSerif declined.
			if( !is_voice_lot )
			{
				if( thisAnim )
				{
					thisAnim.Stop();
					thisAnim.Play( tapAnimSmallKey );
				}
			}
		}

		if( bIsHome )
		{
			if( homeColliderOverride != null )
			{
				if( !homeColliderOverride.IsOverriding() )
				{
					homeColliderOverride.Override( 0.2f );
				}
			}

			tapNum ++;

			// Random.Range(0, 100) gives 0 to 99, so 51 values play put_egg and 49 play
			// tap_nisetama.
			int rand = Random.Range( 0, 100 );
			if( rand <= 50 )
			{
				globalObject.soundManager.PlaySE( SoundManager.eSEName.put_egg.ToString(), false );
			}
			else
			{
				globalObject.soundManager.PlaySE( SoundManager.eSEName.tap_nisetama.ToString(), false );
			}

			mEventTapGPRate = 1;
			DataEvent.Data event_data = DataEvent.GetEnableData( DataEvent.eEVENT_CATEGORY.TAP_GP );
			if( event_data != null && event_data.mUnionInt > 0 )
			{
				mEventTapGPRate = event_data.mUnionInt;
			}
			
			int tap_gp = g2User.GetUserData().mGpData.mTapGP;
			// Worked example: mTapGP 10, event rate 2 and item roll 3 give 10 * (2 + 3 - 1) = 40;
			// without the item it is 10 * 2 = 20.
			if( mIsTapItemTime )
			{
				DataItem.Data tap_item = DataItem.GetItemDataByEffType( (int)DataItem.eEFF_TYPE.TAP_GP_RATE_UP );
				
				int rand_gp = Common.RandRange( tap_item.mEffect.mEffParam2, tap_item.mEffect.mEffParam3 );
				// Raising the roll to at least 1 keeps the item from lowering tap GP below the
				// event rate alone.
				if( rand_gp <= 0 )
				{
					rand_gp = 1;
				}
				
				//タップするたびに増やす
				tap_gp *= mEventTapGPRate + rand_gp - 1;
			}
			else
			{
				tap_gp *= mEventTapGPRate;
			}
			globalObject.cacheSave.AddGpPlayLogTap( tap_gp );
			
			TapGPProcess();
		}
	}

	/// <summary>
	/// Shows the bubble and grants the bonus for a given serif without going through the lottery or
	/// a drop, then clears talkinggudetama if the talk clip is no longer playing.
	/// </summary>
	public void SaySerif(int serif_id)
	{
		CreateSerifEffect(serif_id);

		GetSerifBonus(serif_id);
		
		Animation thisAnim = gudetamaAnimations;
		if( talkinggudetama ) { talkinggudetama = thisAnim.IsPlaying(tapAnimKey); }
	}

	/// <summary>
	/// サイズを変えるときはこちら
	/// </summary>
	/// <param name="egg">Egg.</param>
	public void SetColliderSize( DataEgg.Data egg )
	{
		Common.GoSetLocalPos( serifSpawn, new Vector3( 0, gudeSprite.height - 80, 0 ) );

		gudeSprite.ResizeCollider();
	}

	//卵台
	private void SetPlate()
	{
		// Whether the plate shows comes from the egg record's mIsDish.
		Common.GoFindChild( gameObject, "Plate" ).SetActive( mEgg.mIsDish );
	}

	private void TapGPProcess()
	{
		// Uses the pool built in Init; a null instance means no coin for this tap.
		GameObject getCoin = getCoinPool.GetInstance(transform);
		if(getCoin == null)
		{
			return;
		}
			
		// Integer Random.Range excludes 7, so only slots 0 to 6 are picked.
		int i = Random.Range(0, 7 );

		EmitterRect emitter = emitterRects[ i ];

		// x is drawn from the bottom..top span and y from the left..right span, matching how Init
		// stored the corners.
		getCoin.transform.localPosition = new Vector3( Random.Range( emitter.bottom, emitter.top ), Random.Range( emitter.left, emitter.right ), 0);
		getCoin.GetComponent<GetCoin>().Init();
	}

	private void CreateSerifEffect( int serif_id )
	{
		// Ids of zero or below mean no serif, so nothing is recorded or shown.
		if( serif_id <= 0 ) { return; }

		// A local save is requested only when the serif was newly added to the dictionary.
		if( globalObject.cacheSave.AddDictionarySerif( serif_id ) )
		{
			globalObject.cacheSave.ReqSaveLocal();
		}

		GameObject serifEffect = (GameObject)Instantiate(serifEffectPrefab);
		
		Common.GoSetParent( serifEffect, serifSpawn );
		
		serifEffect.GetComponent<EggSerif>().Init( serif_id );

		IsDisplaySerif = true;
	}

	/// <summary>
	/// Unique and rare unique serifs log special voice GP, and the first time either is heard it
	/// opens a popup and returns true. Other serifs log normal voice GP and return false. Example:
	/// mVoiceGp 5 with event rate 3 logs 15.
	/// </summary>
	private bool GetSerifBonus( int serif_id )
	{
		if( serif_id <= 0 ) { return false; }

		bool is_unique = false;

		//レアしゃべった
		if( serif_id == mEgg.mUniqueVoiceId ||
		   serif_id == mEgg.mRareUniqueVoiceId )
		{
			mEventVoiceGPRate = 1;
			DataEvent.Data event_data = DataEvent.GetEnableData( DataEvent.eEVENT_CATEGORY.VOICE_GP );
			if( event_data != null && event_data.mUnionInt > 0 )
			{
				mEventVoiceGPRate = event_data.mUnionInt;
			}

			globalObject.cacheSave.AddGpPlayLogSpVoice( g2User.GetUserData().mGpData.mSpVoiceGp * mEventVoiceGPRate );			


			UserEgg.Data user_egg_data = UserEgg.GetEggDataById( mEgg.mId );
			if( ( serif_id == mEgg.mUniqueVoiceId && !user_egg_data.mIsUniqueVoice ) ||
			   ( serif_id == mEgg.mRareUniqueVoiceId && !user_egg_data.mIsRareUniqueVoice ) )
			{
				
				GameObject popup = Resources.Load<PopupGetIdentitySerif>( "Panels/PopupGetIdentitySerif" ).OpenByChildAndGetInstance();
				popup.GetComponent<PopupGetIdentitySerif>().Init( mEgg, serif_id );

				is_unique = true;
			}

			return is_unique;
		}
		else
		{
			mEventVoiceGPRate = 1;
			DataEvent.Data event_data = DataEvent.GetEnableData( DataEvent.eEVENT_CATEGORY.VOICE_GP );
			if( event_data != null && event_data.mUnionInt > 0 )
			{
				mEventVoiceGPRate = event_data.mUnionInt;
			}

			globalObject.cacheSave.AddGpPlayLogVoice( g2User.GetUserData().mGpData.mVoiceGp * mEventVoiceGPRate );
		}

		return false;
	}

	private GameObject mSmokePrefab;
	private GameObject smokePrefab
	{
		get
		{
			if( mSmokePrefab == null )
			{
				mSmokePrefab = Resources.Load("Scenes/Home/SerifSmoke") as GameObject; 
			}
			
			return mSmokePrefab;
		}
	}

	private Transform mSmokeParent;
	private Transform smokeParent
	{
		get
		{
			if( mSmokeParent == null )
			{
				mSmokeParent = this.transform.FindChild("SerifSmokeObject");
			}
			
			return mSmokeParent;
		}
	}

	private SerifSmoke mSerifSmokeObject;

	/// <summary>
	/// Keeps at most one smoke instance; the stored reference is what blocks a second one.
	/// </summary>
	private void CreateSmoke()
	{
		if( mSerifSmokeObject != null )
		{
			return;
		}

		GameObject smokeGameObj = (GameObject)Instantiate(smokePrefab); 
		smokeGameObj.transform.parent = smokeParent;
		smokeGameObj.transform.localScale = Vector3.one; 
		smokeGameObj.transform.localPosition = Vector3.zero;
		SerifSmoke serifSmoke = smokeGameObj.GetComponent<SerifSmoke>();
		mSerifSmokeObject = serifSmoke;
	}

	/// <summary>
	/// Runs every frame while smoke is unlocked; an existing smoke is kept active, and a new one is
	/// made only when the advent count is above zero.
	/// </summary>
	private void CreateSmokeSerifCheck()
	{
		if( mSerifSmokeObject != null )
		{
			mSerifSmokeObject.gameObject.SetActive( true );
			return;
		}

		int smokeAdventCount = globalObject.cacheSave.GetCountSmokeTimeAdvent();
		if( mSerifSmokeObject == null && smokeAdventCount > 0 )
		{
			CreateSmoke();
			mSerifSmokeObject.Init( this );
			mSerifSmokeObject.gameObject.SetActive( true );
		}
	}

	public void DestroySerifSmoke()
	{
		if( mSerifSmokeObject == null )
		{
			return;
		}

		mSerifSmokeObject.Finish();
		GameObject go = mSerifSmokeObject.gameObject;
		// The reference is cleared before Destroy so the next CreateSmokeSerifCheck can create a
		// new smoke.
		mSerifSmokeObject = null;
		Destroy( go );
	}

	/// <summary>
	/// Resetting the override along with the collider ends any tap window that is still running.
	/// </summary>
	public void SetGudeColliderEnable( bool flag )
	{
		gudeCollider.enabled = flag;
		homeColliderOverride.Reset();
	}
}
