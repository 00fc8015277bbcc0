/*
 * Loads a prefab from Resources at PopupPath joined with PopupName, instantiates its
 * PopupController, and registers that copy's Close with BackButtonDispatcher.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour {

	public string PopupPath = string.Empty;
	// ポップアップ表示名を格納
	public string PopupName = string.Empty;
	
	// ポップアップの生成
	public void Open() {
		GameObject prefab = Resources.Load<GameObject>(Common.PathCombine (PopupPath, PopupName));
		if(!prefab) return;

		PopupController popupPanel = prefab.GetComponent<PopupController>();
		if (popupPanel) {
			// Reassigning the variable makes the calls below act on the new scene copy, not the
			// loaded prefab asset.
			popupPanel = Instantiate(popupPanel) as PopupController;
			popupPanel.OpenByChild(popupPanel.gameObject);
			BackButtonDispatcher.Add(popupPanel.Close, false);
		}
	}
}
