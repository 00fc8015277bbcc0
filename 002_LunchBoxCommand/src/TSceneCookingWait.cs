/*
 * Runs the cooking wait steps. Entering WAIT2 sends a cooking-tutorial finish request for id 1,
 * and on success ReqFinish copies the cookware finish time from user data into the current
 * cookware before moving on. In WAIT4 the guide arrow hides during COOKED_CHECK_EFFECT and the
 * step ends at ROULETTE_INIT; closing opens TSceneCookingRoulette.
 */
using UnityEngine;
public class TSceneCookingWait : TSceneBase
{
	HomeStateCooking homeStateCooking;

	
	public override void Start()
	{
		base.Start();
		homeStateCooking = HomeStateManagement.GetHomeStateManagement().gameObject.GetComponentInChildren<HomeStateCooking>();
		nextScene = TSceneIds.eTutorialScene.COOKING_WAIT1;

		// チュートリアルタップの邪魔になるので、有用アイテム所持を示すアイコンのコライダを強制的にオフにする
		Transform uieffect = homeStateCooking.cookingDuringParent.transform.FindChild("UsefulItemObj");
		// Needs a child named UsefulItemObj that carries a BoxCollider; if either lookup fails,
		// this line throws.
		uieffect.GetComponent<BoxCollider>().enabled = false;
	}
	
	public override void Update()
	{
		base.Update();
		switch( currScene )
		{
		case TSceneIds.eTutorialScene.COOKING_WAIT4:
			// Both checks run independently each frame, so the arrow hides at COOKED_CHECK_EFFECT
			// and the step advances later, at ROULETTE_INIT.
			if ( homeStateCooking.GetCurrentState()== HomeStateCooking.eCOOKING_STATE.COOKED_CHECK_EFFECT )
			{
				GuideArrow.SetActive( false );
			}
			if( homeStateCooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.ROULETTE_INIT )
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
	/// 調理時間短縮のAPI通信が完了した際の処理
	/// </summary>
	/// <param name="res_str">レスポンス文字列</param>
	public void ReqFinish( string res_str )
	{
		ConnectionPanel.PlayFinish();
		if( BaseServer.IsSuccess( res_str ) )
		{
			// The finish time is converted and stored before nextScene changes, so the next step
			// already sees the updated finishProcessingTime.
			int Finish_time = UserCookware.GetUserCookWareDataById(homeStateCooking.currentCookWare.cookWareId).mFinishTime;
			homeStateCooking.currentCookWare.finishProcessingTime = Common.GetDateTime(Finish_time);
			nextScene = (TSceneIds.eTutorialScene)GetNextScene();
		}
		else
		{
			// 接続エラー
			PopupConnectionError.Open( PopupConnectionError.eType.RETRY, res_str, ( PopupConnectionError.eResult a, PopupConnectionError b )=>{
				// Retries with the same id and callback until a response succeeds.
				ConnectionPanel.PlayRequest();
				TutorialServer.RequestCookingTutorialFinish( 1, ReqFinish );
			}, true );
		}
	}

	protected override void InitScene()
	{
		base.InitScene();
		switch( currScene )
		{
			case TSceneIds.eTutorialScene.COOKING_WAIT2:
				ConnectionPanel.PlayRequest();
				TutorialServer.RequestCookingTutorialFinish( 1, ReqFinish );
				break;
			case TSceneIds.eTutorialScene.COOKING_WAIT4:

				break;
		}
	}

	protected override void EndScene()
	{
		base.EndScene();
	}

	protected override void CloseScene()
	{
		base.CloseScene();
		SceneManager.Search().OpenTScene("TSceneCookingRoulette");
	}
}
