/*
 * Receives maio bridge events by method name on the GameObject that MaioHelper creates. Only the
 * finish and close events act. Finish marks the ad as watched. Close reports the ad to MaioHelper
 * with skipped set when no finish came first, a playtime of 0 and an empty reward parameter, then
 * resets the flag.
 */
using UnityEngine;

public class MaioHelperComponent : MonoBehaviour {
	private bool isFinished		= false;

	public void SetStart() {
		isFinished = false;
	}

	public void OnChangedCanShowEventHandler( string newValue ) {
	}

	public void OnOpenAdEventHandler( string zoneEid ) {
	}

	public void OnStartAdEventHandler( string zoneEid ) {
	}

	public void OnClosedAdEventHandler( string zoneEid ) {
		//自前で持ってる情報と、Zoneと報酬有無を渡してやる
		MaioHelper.OnAdFinished( zoneEid, 0, !isFinished, string.Empty );
		isFinished = false;
	}

	public void OnClickedAdEventHandler( string zoneEid ) {
	}

	public void OnFailedEventHandler( string reason ) {
	}

	public void OnFinishedAdEventHandler( string skippedstr ) {
		isFinished = true;
	}

	public void OnApplicationPause( bool pauseStatus ) {
		MaioHelper.OnApplicationPause( pauseStatus );
	}
}
