using UnityEngine;

public class BackTitle : GMonoBehaviour {

	private HomeStateManagement mHomeStateManagement;

	// Use this for initialization
	void Start () {
		// Hides itself on start, so it stays inactive unless shown elsewhere.
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Excute()
	{

	}
}
