/*
 * Each frame, while the soy sauce object is active, copies the enabled state and position of
 * another object's collider onto this object's collider, and disables it otherwise. Clicks are
 * forwarded to the SoySauce component.
 */
using UnityEngine;

public class SoySauceColliderOverride : MonoBehaviour {

	[SerializeField]
	public GameObject SoySauceObject = null;

	[SerializeField]
	public GameObject SoySauceColliderObject = null;

	// Update is called once per frame
	void Update () {
		if(!SoySauceObject || !SoySauceColliderObject)
		{
			return;
		}

		if(SoySauceObject.activeSelf)
		{
			GetComponent<Collider>().enabled = SoySauceColliderObject.GetComponent<Collider>().enabled;
			transform.position = SoySauceColliderObject.transform.position;
		}
		else
		{
			GetComponent<Collider>().enabled = false;
		}
	}

	/// <summary>
	/// クリック時に呼ばれるメソッド。
	/// </summary>
	private void OnClick()
	{
		if(!SoySauceObject)
		{
			return;
		}
		SoySauceObject.GetComponent<SoySauce>().OnClickSoySauce();
	}
}
