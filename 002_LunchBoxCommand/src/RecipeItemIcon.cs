using UnityEngine;

public class RecipeItemIcon : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Left empty; any caller that invokes it gets no effect.
	/// </summary>
	public void SelectItem()
	{

	}
}
