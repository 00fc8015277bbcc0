using UnityEngine;

public class GudeAdultAnimControl : GMonoBehaviour {

	/// <summary>
	/// Animation numbers set in the inspector.
	/// </summary>
	[SerializeField]
	public int AnimNumber;

	[SerializeField]
	public int AnimSmallNumber;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// ねっぱんが落ちたときのSE再生
	/// </summary>
	private void PlayFallSE(){
		// Plays the sound effect for an egg falling.
		globalObject.soundManager.PlaySE( SoundManager.eSEName.egg_fall.ToString() );
	}

	/// <summary>
	/// たまごが置かれたときのSE再生
	/// </summary>
	private void PlayPutSE(){
		globalObject.soundManager.PlaySE( SoundManager.eSEName.put_egg.ToString() );
	}
}
