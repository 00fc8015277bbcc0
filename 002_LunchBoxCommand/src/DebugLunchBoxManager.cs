/*
 * Debug overlay that prints calorie, salt and maximum depth values into the Panel/DepthMax label
 * and toggles the Panel child on a button press.
 */
using UnityEngine;

public class DebugLunchBoxManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	public void SetLunchBoxInfo(int calory, int salt, int depth)
	{
		UILabel l = this.transform.FindChild("Panel/DepthMax").GetComponent<UILabel>();
		l.text = "Calory:" + calory.ToString() + "\n";
		l.text += "Salt  :" + salt.ToString() + "\n";
		l.text += "DepthMax:" + depth.ToString();
	}
	public void SetFoodList(System.Collections.Generic.List<FoodObject> foodObjects)
	{
		
		
	}
	public void ClickButtonViewDebug()
	{
		GameObject obj = this.transform.FindChild("Panel").gameObject;
		// Flips visibility on each call, so repeated presses alternate between show and hide.
		obj.SetActive(!obj.activeSelf);
	}

	public void AddRandomFoodObject(int num)
	{
	}
}
