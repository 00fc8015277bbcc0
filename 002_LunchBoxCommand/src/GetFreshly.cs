/*
 * Plays the Finish_Now sound effect through the global sound manager when PlayFreshlyAnimSE runs.
 */
using UnityEngine;

public class GetFreshly : GMonoBehaviour {

	/// <summary>
	/// フレッシュリーアニメ開始時SEを再生する.
	/// </summary>
	private void PlayFreshlyAnimSE()
	{
		globalObject.soundManager.PlaySE( SoundManager.eSEName.Finish_Now.ToString() );
	}
}
