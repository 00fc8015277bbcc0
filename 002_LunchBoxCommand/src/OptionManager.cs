/*
 * Holds the option menu's busy state, which ButtonOption checks and PopupOption resets. After
 * global initialisation it repositions the button grid and enables each grid child's BoxCollider
 * so the buttons become tappable.
 */
using System.Collections;
using UnityEngine;

public class OptionManager : GMonoBehaviour {
	public enum eState
	{
		IDLE,		//待機中
		OPEN_POPUP,	//ポップアップ開ているので押せない
	}

	private UIGrid mGrid;
	private UIGrid grid {
		get {
			if( mGrid == null ) mGrid = gameObject.GetComponentInChildren< UIGrid >();
			return mGrid;
		}
	}

	private eState state;
	public eState State{ get{ return state; } }
	public void SetState( eState newState )
	{
		state = newState;
	}

	// ゲームの初期化を待ってボタンを有効にし、シーンの読み込み完了を知らせる
	private IEnumerator Start()
	{
		while( !globalObject.IsInitialized() ) yield return null;
		Init();
		SendMessage( "AnnounceLoaded" );
	}

	// ブラインダーが開ききったら入力を戻す
	private void OnSceneChanged()
	{
		globalObject.blinderPanel.inputStealer.SetActive( false );
	}

	public void Init()
	{
		grid.Reposition();

		GameObject obj = Common.GoFindChild( gameObject, "ScrollView/Grid" );

		//collisionを全部onに
		for( int i = 0; i < obj.transform.childCount; i++ )
		{
			// Each child of ScrollView/Grid is expected to carry a BoxCollider.
			obj.transform.GetChild( i ).GetComponent<BoxCollider>().enabled = true;
		}
	}
}
