/*
 * Hides or destroys mTargetObject, and falls back to this component's own GameObject when no
 * target is assigned.
 */
using UnityEngine;

public class GameObjectController : MonoBehaviour 
{
	public GameObject mTargetObject;

	public GameObjectController()
	{
	}
	
	public void DispOff()
	{
		GameObject go = mTargetObject;
		
		if (!go)
		{
			go = gameObject;
		}
		if (go)
		{
			go.SetActive(false);
		}
	}
	
	public void Kill()
	{
		GameObject go = mTargetObject;
		
		if (!go)
		{
			go = gameObject;
		}
		if (go)
		{
			go.SetActive(false);
			// Object.Destroy only takes effect at the end of the frame, so the object is
			// deactivated first to hide it at once.
			Object.Destroy(go.gameObject);
		}
	}
}
