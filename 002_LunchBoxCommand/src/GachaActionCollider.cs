/*
 * Forwards press and release events to its GachaAction and disables its own collider after the
 * release, so only one press cycle is handled.
 */
using UnityEngine;

public class GachaActionCollider : MonoBehaviour {
    private GachaAction mParent;

	// Use this for initialization
	public void Init(GachaAction parent) {
        mParent = parent;
        GetComponent<Collider>().enabled = true;
	}

    private void OnPress(bool isPress)
    {
        mParent.OnPress(isPress);
        if (!isPress)
        {
            GetComponent<Collider>().enabled = false;
        }
    }
}
