/*
 * Opens the PopupUsefulItem panel from Resources.
 */
using UnityEngine;

public class ButtonUsefulItem : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void OpenUsefulItem()
	{
		Resources.Load<PopupController> ("Panels/PopupUsefulItem").Open();
	}
}
