/*
 * While held, opens one PopupNowDateTime at this object's position and orders it closed on
 * release; mPopup blocks a second open until RemovePopup clears it.
 */
using UnityEngine;

public class ClockBack : MonoBehaviour 
{
	PopupNowDateTime mPopup;

	void OnPress( bool enable )
	{
		if( enable )
		{
			if( mPopup != null ) return ;
			GameObject go = Resources.Load<PopupNowDateTime>( "Panels/PopupNowDateTime" ).OpenByChildAndGetInstance();
			this.mPopup = go.GetComponent<PopupNowDateTime>();
			mPopup.Init( this, transform.position );
		}
		else
		{
			if( mPopup == null ) return ;
			mPopup.CloseOrder ();
		}
	}

	public void RemovePopup()
	{
		this.mPopup = null;
	}
}
