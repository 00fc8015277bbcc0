/*
 * Finishes the cooking tutorial: SUCCESS1 moves on once HomeStateCooking shows POPUP_DICSCOVER,
 * and entering SUCCESS3 sends the tutorial-finish request to the server. FinishRequest advances
 * the step only after a successful response. Any failure opens a retry popup that resends the same
 * request with the same callback, so the step waits until one attempt succeeds.
 */
using UnityEngine;

public class TSceneCookingSuccess : TSceneBase
{
	HomeStateCooking homeStateCooking;
	
	public override void Start()
	{
		base.Start();
		nextScene = TSceneIds.eTutorialScene.COOKING_SUCCESS1;
		homeStateCooking = HomeStateManagement.GetHomeStateManagement().gameObject.GetComponentInChildren<HomeStateCooking>();
	}
	
	public override void Update()
	{
		base.Update();
		switch( currScene )
		{
			case TSceneIds.eTutorialScene.COOKING_SUCCESS1:
				if( homeStateCooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.POPUP_DICSCOVER )
				{
					nextScene = (TSceneIds.eTutorialScene)GetNextScene();
				}
				break;
		}
	}

	public override void EndText()
	{
		base.EndText();
	}

	/// <summary>
	/// コレクション状況更新のAPI通信が完了した際の処理
	/// </summary>
	/// <param name="res_str">レスポンス文字列</param>
	public void FinishRequest( string res_str )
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
				// The popup's result and instance are ignored, so any result the popup reports
				// sends the request again.
				ConnectionPanel.PlayRequest();
				TutorialServer.RequestTutorialFinish( FinishRequest );
			}, true );
		}
	}

	protected override void InitScene()
	{
		base.InitScene();
		switch( currScene )
		{
		case TSceneIds.eTutorialScene.COOKING_SUCCESS3:
			ConnectionPanel.PlayRequest();
			TutorialServer.RequestTutorialFinish( FinishRequest );
			break;
		}
	}

	protected override void CloseScene()
	{
		base.CloseScene();
	}
}
