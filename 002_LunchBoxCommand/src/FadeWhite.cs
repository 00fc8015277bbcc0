using UnityEngine;

/// <summary>
/// Methods here are private with no callers in this class, so they are reached only by name, such
/// as from animation events.
/// </summary>
public class FadeWhite : GMonoBehaviour {

	/// <summary>
	/// たまごを置く音.
	/// </summary>
	private void PlayPutEggSE()
	{
		//卵を置く音.
		globalObject.soundManager.PlaySE("put_egg");
	}

	/// <summary>
	/// 削除.
	/// </summary>
	private void Delete()
	{
		Destroy(gameObject);
	}
}
