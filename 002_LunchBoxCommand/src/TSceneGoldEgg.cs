/*
 * Handles the gold egg step. InitScene makes sure the egg table is set up, then, if
 * mTutorial.union_int is above zero, shows the GoldEgg object and asks the server to present it,
 * advancing only after a successful response. Otherwise the object is hidden and no request is
 * sent. Closing reboots the scene root.
 */
using UnityEngine;
public class TSceneGoldEgg : TSceneBase
{
	private GameEggTable mGameEggTabele;
	private GameObject GoldEggObject;

	private GameEggTable
		gameEggTable
	{
		get
		{
			if( mGameEggTabele == null )
			{
				mGameEggTabele = GameObject.FindGameObjectWithTag("Gudetama" ).GetComponent<GameEggTable>();
			}
			return mGameEggTabele;
		}
	}

	public override void Start()
	{
		base.Start();
		nextScene = TSceneIds.eTutorialScene.GOLD_EGG_1;

		GoldEggObject = Common.GoFindChild( base.gameObject, "Camera(70)Main/2DOpacity/Panel(71)pop/GoldEgg" );

		
	}
	
	protected override void InitScene()
	{
		base.InitScene();

		if( !gameEggTable.IsInitialized )
		{
			gameEggTable.Init( g2User.GetUserData().mTableEggId, true, false );
		}

		// This check runs on every InitScene call, so each step entered with union_int above zero
		// sends its own request.
		if( mTutorial.union_int > 0 )
		{
			GoldEggObject.SetActive( true );
			ConnectionPanel.PlayRequest();
			TutorialServer.RequestPresentGoldEgg( FinishRequest );
		}
		else
		{
			GoldEggObject.SetActive( false );
		}
	}

	/// <summary>
	/// 金の卵プレゼント完了時処理
	/// </summary>
	/// <param name="res_str">レスポンス文字列</param>
	void FinishRequest( string res_str )
	{
		ConnectionPanel.PlayFinish();
		if( BaseServer.IsSuccess( res_str ) )
		{
			nextScene = (TSceneIds.eTutorialScene)GetNextScene();
		}
		else
		{
			// 接続エラー
			PopupConnectionError.Open( PopupConnectionError.eType.RETRY, res_str, ( PopupConnectionError.eResult a, PopupConnectionError b )=>{
				// Retries with the same callback until a response succeeds; the popup arguments
				// are ignored.
				ConnectionPanel.PlayRequest();
				TutorialServer.RequestPresentGoldEgg( FinishRequest );
			}, true );
		}
	}

	
	protected override void CloseScene()
	{
		base.CloseScene();
		SceneManager.Search().sceneRoot.ReBoot();
	}
}
