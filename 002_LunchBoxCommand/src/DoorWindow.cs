/*
 * Shows at most one child window sprite for the current time of day. Every child is turned off,
 * then "WindowMorning", "WindowDaytime" or "WindowNight" is turned on. This refresh runs in Start,
 * on each re-enable after Start, and when the app resumes from pause.
 */
using UnityEngine;

public class DoorWindow : MonoBehaviour {

    private bool isInitialized = false;


	void OnEnable()
	{
		// OnEnable fires before Start on the first activation, so this flag leaves that first
		// refresh to Start.
		if ( !isInitialized ) return;

		SetWindowSpriteTimezone();
	}
	// Use this for initialization
	void Start () {
		isInitialized = true;
		SetWindowSpriteTimezone();
	}

	//リジューム時にスプライトを再度セットする。
	void OnApplicationPause(bool is_pause)
	{
		if( is_pause ) return;
		SetWindowSpriteTimezone();
	}

	//現在の時間帯に応じてスプライトを変える
	private void SetWindowSpriteTimezone()
	{
		//全ウィンドウスプライトをオフに
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive( false );
		}

		//現在の時間帯に応じてスプライトを表示する
		GDUtillity.eTimeZone time_zone = GDUtillity.GetTimeZone();
		switch( time_zone )
		{
		case GDUtillity.eTimeZone.MORNING:
			transform.FindChild ( "WindowMorning" ).gameObject.SetActive ( true );
			break;	
		case GDUtillity.eTimeZone.NIGHT:
			transform.FindChild ( "WindowNight" ).gameObject.SetActive ( true );
			break;	
		case GDUtillity.eTimeZone.DAYTIME:
			transform.FindChild ( "WindowDaytime" ).gameObject.SetActive ( true );
			break;
		default:
			Debug.LogError("ありえない日時.");
			break;
		}
	}

}
