/*
 * Base for option popups. On destroy it sets the Options object's OptionManager back to IDLE, so
 * the menu accepts taps again.
 */
using UnityEngine;

/// <summary>
/// オプションメニュー用
/// </summary>
public class PopupOption : PopupController{
	void Start () {
	
	}

	public override void DestroySelf()
	{
		base.DestroySelf();

		//オプションメニューを可能状態に
		if( GameObject.Find( "Options" ) != null )
		{
			GameObject.Find( "Options" ).GetComponent<OptionManager>().SetState( OptionManager.eState.IDLE );
		}
	}
}
