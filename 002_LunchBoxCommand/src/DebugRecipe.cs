using UnityEngine;

public class DebugRecipe : GMonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Close()
	{
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Forwards to DebugGDUtility.OllRecipeOpen, which has an empty body.
	/// </summary>
	public void OllOpen()
	{
		DebugGDUtility.OllRecipeOpen();
	}
}
