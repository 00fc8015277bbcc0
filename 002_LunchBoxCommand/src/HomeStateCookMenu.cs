using UnityEngine;

/// <summary>
/// Adds nothing to the base, so it uses only the default Init, Step and Final.
/// </summary>
public class HomeStateCookMenu : HomeStateObjectBase
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
