using UnityEngine;

/// <summary>
/// Serialized so start and end times and a color can be set per entry in the inspector.
/// </summary>
[System.Serializable]
public class TimeColor {
    
    [SerializeField]
    public float startTime;

    [SerializeField]
    public float endTime;

    [SerializeField]
    public Color color;

}


public class Sky : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

}
