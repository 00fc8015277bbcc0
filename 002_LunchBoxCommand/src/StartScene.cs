/*
 * Shows a fixed notice on start and waits until the global object reports that it is initialized.
 * It then keeps the notice up for ATTENTION_TIME seconds, or until the left mouse button is held,
 * and changes scene. It goes to MovingNow with the stored password when moving data is in the
 * MOVING state, and otherwise to Title.
 */
using UnityEngine;

/// <summary>
/// Start画面スクリプト
///  初回起動チェック等
/// </summary>
public class StartScene : GMonoBehaviour {

	//state 宣言
	#region 構造体
	/// <summary>
	/// 状態定数.
	/// </summary>
	private enum eState
	{
		INIT = 0,
		ATTENTION,    // 注意事項
		FINISH,
	}

	#endregion

	private const string ATTENTION_TEXT = "■ ご注意 ■\n\nこのアプリは基本プレイ無料ですが、\n「金のたまご」を有料で\n手に入れることもできます。\n\n\n ● 未成年の方へ ●\n課金する際は必ず親権者の了承を\n得てからの購入をお願いします。\n\n\n● オススメプレイ方法 ●\nこのゲームではたくさんの\nぐでたまのボイスが登場するため、\n音を聴きながらのプレイを\nオススメしています。";
	private const float ATTENTION_TIME = 4f;
	
	private BlinderPanel bpInstance = null;
    public BlinderPanel blinderPanel {
        get {
			if(bpInstance == null) {
				bpInstance = GameObject.FindGameObjectWithTag("BlinderPanel").GetComponent<BlinderPanel>();
			}
	    	return bpInstance;
		}
	}
	
	private eState mCurrState;
	private float mCurrentAttentionTime;
	
	// Use this for initialization
	void Start () {
		// After a reload the blinder panel plays its open animation.
		if(globalObject.mReloadFlag){
			blinderPanel.PlayOpen();
		}
		mCurrState = eState.INIT;
		HeaderAccessor.SetActiveAll( false );
		BackButtonDispatcher.Clear(  );
		
		UILabel label = Common.ComponentFindChild<UILabel>( this.gameObject, "Camera(00)Main/2DOpacity/Panel(00)back/Label" );
		label.text = ATTENTION_TEXT;
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch( mCurrState )
		{
		case eState.INIT:
			if( globalObject.IsInitialized() )
			{
				mCurrState = eState.ATTENTION;
			}
			break;

		case eState.ATTENTION:
			// The timer only runs in ATTENTION, so initialization time is not counted. Moving to
			// FINISH means SceneChange runs once.
			mCurrentAttentionTime += Time.deltaTime;
			if( mCurrentAttentionTime >= ATTENTION_TIME
			|| Input.GetMouseButton(0)
			){
				mCurrState = eState.FINISH;
				SceneChange();
			}
		break;
		default:
			break;
		}

	}

	private void SceneChange()
	{
		// Turns on the blinder panel's input stealer before the animated scene change begins.
		globalObject.blinderPanel.inputStealer.SetActive(true);
		// ムービングが有効なら引き継ぎに飛ばす
		if( globalObject.mMovingData.mMovingState == GlobalObject.eMovingState.MOVING ){
			MovingManager.Password = globalObject.mMovingData.mPassword;
			SceneManager.Search().ChangeSceneWithAnimation( "MovingNow" );
			return;
		}
		
		SceneManager.Search().ChangeSceneWithAnimation( "Title" );
	}
	
	private void OnSceneChanged()
	{
	}

	private void OnSceneLoaded()
	{
	}
}
