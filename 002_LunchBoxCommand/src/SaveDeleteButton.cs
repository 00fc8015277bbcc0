/*
 * Button that opens the save-data delete confirmation. It hides itself in Start, and Delete does
 * nothing while the input blocker is up or another popup is open.
 */
using UnityEngine;

public class SaveDeleteButton : GMonoBehaviour
{
	private void Start()
	{
		this.gameObject.SetActive(false);
	}

	private void Update()
	{
	}

	/// <summary>
	/// セーブデータ削除ボタンが押されたとき.
	/// </summary>
	public void Delete()
	{
		if ( this.globalObject.blinderPanel.inputStealer.activeSelf == true ){
			return ;
		}

		if ( SceneManager.Search().sceneRoot.IsOpenPopup() == true ){
			return ;
		}

		GameObject go = Resources.Load<PopupConfirmDataDelete>("Panels/PopupConfirmDataDelete").OpenAndGetInstance();
		PopupConfirmDataDelete popup = go.GetComponent<PopupConfirmDataDelete>();
		popup.Init();
	}
}
