/*
 * Base class for step-by-step tutorial scenes driven by tutorial records. Start sets nextScene to
 * startScene and builds a hidden guide arrow. Update waits out the current step's delay, then
 * calls InitScene whenever currScene differs from nextScene. InitScene loads the record for
 * nextScene, opens its text in the NisetamaNavi, places or hides the arrow and sets the next
 * delay. When the text ends, EndText copies the record's next id into nextScene; a negative id
 * closes the tutorial, and CloseScene saves the record's flag. Subclasses hook into EndScene,
 * InitScene and CloseScene.
 */
using UnityEngine;

/// <summary>
/// TU scene base.
/// </summary>
public class TSceneBase : GMonoBehaviour
{
	/// <summary>
	/// Path prefix under this object for the back panel, which holds the shared collider.
	/// </summary>
	protected const string BACK_PANEL = "Camera(70)Main/2DOpacity/Panel(70)back/";

	/// <summary>
	/// 開始シーン
	/// </summary>
	[SerializeField]
	protected TSceneIds.eTutorialScene startScene;
	/// <summary>
	/// 現在のシーンID
	/// </summary>
	[SerializeField]
	protected TSceneIds.eTutorialScene currScene = TSceneIds.eTutorialScene.INVALID;
	/// <summary>
	/// 次のシーンID
	/// </summary>
	[SerializeField]
	protected TSceneIds.eTutorialScene nextScene = TSceneIds.eTutorialScene.INVALID;

	/// <summary>
	/// Record for the current step. It stays null until the first InitScene, so GetNextScene
	/// returns -1 before then.
	/// </summary>
	protected s_tutorial.Record mTutorial;

	protected NisetamaNavi nisetamaNavi;				// にせたまナビ
	/// <summary>
	/// Set from the record's deley_time, which is in milliseconds, converted to seconds.
	/// </summary>
	protected float delayTime;							// 次シーン遷移までの時間
	protected float currentTime;						// 次シーン遷移までの経過時間

	protected GameObject mObjectTSceneCollider;			// 汎用押せないようにするためのコライダー

	protected GameObject GuideArrow;					// 指矢印のイメージ
	protected GameObject GuideArrowParent;				// GuideArrowの親オブジェクト


	/// <summary>
	/// 開始
	/// </summary>
	public virtual void Start()
	{
		// The navi is optional; InitScene checks it for null before use.
		nisetamaNavi			= GetComponentInChildren<NisetamaNavi>();
		currScene				= TSceneIds.eTutorialScene.INVALID;
		// On the first Update, currentTime >= delayTime (both start at 0) and the IDs differ, so
		// the start scene loads immediately.
		nextScene				= startScene;

		// InitScene moves and rotates this parent; the arrow prefab itself only has its visibility
		// toggled.
		GuideArrowParent		= new GameObject("GuideArrowParent");
		Common.GoSetParent( GuideArrowParent, Common.GoFindChild( gameObject, "Camera(70)Main/2DOpacity/Panel(71)pop" ) );

		GuideArrow				= Common.GoLoadPrefab(GuideArrowParent, "Tutorial/GuideArrow", (Common.eUserLayer)gameObject.layer);
		Common.GoSetParent( GuideArrow, GuideArrowParent );
		GuideArrow.SetActive(false);
	}

	// チュートリアルシーン内部で使う汎用コライダー
	// どうしても押せないボタンがあるときに置くコライダー
	public void SetActiveTSceneCollider(bool flag)
	{
		if (mObjectTSceneCollider == null)
		{
			// Found once under the back panel, then cached.
			mObjectTSceneCollider		= transform.FindChild(BACK_PANEL + "Collider").gameObject;
		}
		
		mObjectTSceneCollider.SetActive(flag);
	}


	/// <summary>
	/// テキスト終了
	/// </summary>
	public virtual void EndText()
	{
		// If no record is loaded this sets -1, which makes the next transition close the tutorial.
		nextScene = (TSceneIds.eTutorialScene)GetNextScene();
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public virtual void Update()
	{
		
		currentTime += Time.deltaTime;
		
		// Example: deley_time 1500 gives 1.5 s. Until that has passed, the step does not change
		// even if EndText has already set nextScene.
		if (currentTime < delayTime)
		{
			return;
		}
		
		if (currScene != nextScene)
		{
			InitScene();
		}
	}

	// 現在のチュートリアルデータから次のシーンIDを取得する
	// データがない場合は-1を返す
	protected int GetNextScene()
	{
		if(mTutorial == null)
		{
			return -1;
		}

		return mTutorial.next;
	}

	/// <summary>
	/// シーンの初期化。
	/// </summary>
	protected virtual void InitScene()
	{
		if (nisetamaNavi != null)
		{
			nisetamaNavi.Close ();
		}
		
		// EndScene runs before currScene and mTutorial change, so subclasses still see the step
		// that is ending.
		EndScene();
		
		// A negative id, such as -1, ends the tutorial. CloseScene then uses the save flag of the
		// last record loaded.
		if ((int)nextScene < 0)
		{
			SceneManager.Search().CloseTScene();
			CloseScene ();
			return;
		}
		
		mTutorial			= StaticDataLoader.GetTutorialById( (int)nextScene );

		currScene        = nextScene;

		// The literal "NULL" marks a step with no text, so the navi is not reopened.
		if (mTutorial.text != "NULL")
		{
			string[] text = TSceneUtility.ConvertTextList(mTutorial.text);

			if(nisetamaNavi != null)
			{
				nisetamaNavi.Init(text, this);
			}
		}

		// A nonzero arrow_enable places the arrow with the record's x, y and z-rotation values;
		// zero hides it.
		if(mTutorial.arrow_enable != 0)
		{
			GuideArrowParent.transform.localPosition = new Vector3( mTutorial.arrow_pos_x, mTutorial.arrow_pos_y, 0.0f );
			GuideArrowParent.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, mTutorial.arrow_rot );
			GuideArrow.SetActive(true);
		}
		else
		{
			GuideArrow.SetActive(false);
		}

		currentTime = 0;
		// Restarts the wait: for example, 2000 ms means Update waits 2.0 s before it checks for a
		// step change.
		delayTime = mTutorial.deley_time / 1000.0f;
	}
	
	/// <summary>
	/// シーンの終了
	/// </summary>
	protected virtual void EndScene()
	{
	}

	/// <summary>
	/// シーンをクローズ
	/// </summary>
	protected virtual void CloseScene()
	{
		// A negative flag id skips saving; otherwise that flag is set to 1 and a local save is
		// requested.
		if (mTutorial.save_flag_id >= 0)
		{
			globalObject.cacheSave.SetFlagValue(	StaticDataLoader.GetTutorialFlagNameById(mTutorial.save_flag_id), 1 );
			globalObject.cacheSave.ReqSaveLocal();
		}
	}
};
