/*
 * Loads the support-options popup prefab from Resources and opens an instance of it when clicked.
 */
using UnityEngine;

public class ButtonSupport : MonoBehaviour {

	#region Class Method
	void OnClick(){
		PopupOptionSupport popup = Resources.Load<PopupOptionSupport>( "Panels/PopupOptionSupport" );
		popup.OpenByChildAndGetInstance();
	}
	#endregion
}
