/*
 * Forwards an event name to every component on eventReceiver through SendMessage, and does nothing
 * when no receiver is assigned.
 */
using UnityEngine;

public class AnimationUtils : MonoBehaviour 
{
	public Transform eventReceiver;
	
	public void SendEvent( string evt )
	{
		if( null != eventReceiver )
		{
			eventReceiver.SendMessage(evt,SendMessageOptions.DontRequireReceiver);		
		}
	}
}
