using UnityEngine;

//カメラ選択ポップアップ
public class PopupSelectCamera : PopupController
{
	//撮影ボタン
	public void OnButtonCapture()
	{

	}
}
