using UnityEngine;

/// <summary>
/// This component has no behaviour of its own.
/// </summary>
public class ButtonGachaExecute : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
