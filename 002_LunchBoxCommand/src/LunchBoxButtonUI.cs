/*
 * Handles the finish and delete-all buttons of the lunch box screen. Finish saves, turns the
 * cached lunch box into JSON and sends it to the server. On success it opens the share panel,
 * records the achievement and tracks an event; on failure it shows an error popup. Delete-all
 * opens a confirmation popup whose yes and no callbacks clear a guard flag.
 */
using UnityEngine;

public class LunchBoxButtonUI : GMonoBehaviour
{
	private LunchBoxManager mLunchBoxManager = null;
	
	private LunchBoxManager lunchBoxManager
	{
		get
		{
			if(null == mLunchBoxManager)
			{
				mLunchBoxManager = LunchBoxManager.GetInstance();
			}
			return mLunchBoxManager;
		}
	}
	
	// Handle events
	public void OnLunchBoxFinish()
	{
		// Each guard returns quietly: an open popup, a held mouse button or a scene other than
		// LunchBox.
		if (SceneManager.Search().sceneRoot.IsOpenPopup()) return;
		//フリック操作対策
		if (Input.GetMouseButton(0))
		{
			return;
		}
		if(globalObject.currentSceneName != "LunchBox")
		{
			return;
		}
		
		// Save runs first, so the cached lunch box that is read and sent comes after it.
		lunchBoxManager.Save();
		// 共有画面を開く
		CacheSave.Data.LunchBox lunchBox = globalObject.cacheSave.GetLunchBox();
		
		string req_json_str = MiniJsonWrapper.ToJson(lunchBox);
		
		ConnectionPanel.PlayRequest();
		// The connection panel started above is stopped first in the callback, whether the request
		// succeeds or fails.
		LunchBoxServer.RequestLunchBoxMake(req_json_str, delegate(string res_str) { 
			ConnectionPanel.PlayFinish();
			if ( BaseServer.IsSuccess( res_str ) == true ) {
				lunchBoxManager.SetActiveSelectPanelAll(false);
				
				GameObject obj = (GameObject)Instantiate(Resources.Load("Scenes/LunchBox/LunchBoxSharePanel"));
				// The share panel is parented under the manager, then reset to unit scale and zero
				// position.
				obj.transform.parent = lunchBoxManager.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				
				UserAchieve.LunchBoxMakeAchievement(globalObject);
				TapJoyHelper.TrackEvent("LunchBox", "Finish", string.Empty, string.Empty);
			}
			else
			{
				PopupConnectionError.Open(	
							PopupConnectionError.eType.OK, res_str, delegate(PopupConnectionError.eResult result,PopupConnectionError popup){return;}, true
						);
			}
		});
	}
	
	private bool isAllDeleteButtonTrigger = false;
	
	public void OnLuchBoxAllDelete()
	{
		//フリック操作対策
		if (Input.GetMouseButton(0))
		{
			return;
		}
		// The flag blocks repeat presses until the yes or no callback clears it.
		if(isAllDeleteButtonTrigger)
		{
			return;
		}
		lunchBoxManager.SetActiveSelectPanelAll(false);
		isAllDeleteButtonTrigger = true;
		
		string path = "Panels/PopupConfirmAllDeleteFood";
		GameObject obj = Resources.Load<PopupConfirmAllDeleteFood>(path).OpenByChildAndGetInstance();
		// NGUI resolves these delegates by method name, so renaming either private method breaks
		// the callbacks.
		obj.GetComponent<PopupConfirmAllDeleteFood>().Init(
			new EventDelegate(this,"YesLunchBoxAllDelete"),
			new EventDelegate(this,"NoLunchBoxAllDelete")
		);
	}
	
	private void YesLunchBoxAllDelete()
	{
		lunchBoxManager.DeleteAllFoodObject();
		isAllDeleteButtonTrigger = false;
	}
	
	private void NoLunchBoxAllDelete()
	{
		isAllDeleteButtonTrigger = false;
	}
	
	private void Update()
	{
	}
}
