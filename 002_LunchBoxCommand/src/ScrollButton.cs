/*
 * Handles the home screen scroll controls. The main button swaps the home state between IDLE_LEFT
 * and IDLE_RIGHT, then hides itself until Enable is called. The arrow buttons move the home view
 * unless the idle state reports IsDiffScroll.
 */
using UnityEngine;

public class ScrollButton : MonoBehaviour {

	[SerializeField]
	HomeStateManagement stateManagement;
	[SerializeField]
	HomeStateIdle stateIdle;
	[SerializeField]
	GameObject buttonObject;
	[SerializeField]
	HomeMoveController homeMoveController;

	bool isAvoid;
	Animator animator;

	void Start () {
	}
	
	void Update () {
		if(isAvoid){
		}

	}

	public void Enable () {
		isAvoid = false;
		Collider collider = buttonObject.GetComponent<Collider>();
		collider.enabled = true;
	}

	public void OnClick () {

		eHOME_STATE state = stateManagement.GetCurrentState ();

		// Any other state reserves nothing, yet the button is still disabled below.
		if (state == eHOME_STATE.IDLE_LEFT) {

			stateManagement.ReserveNextState (eHOME_STATE.IDLE_RIGHT);
		} else if (state == eHOME_STATE.IDLE_RIGHT) {

			stateManagement.ReserveNextState (eHOME_STATE.IDLE_LEFT);
		}

		Disable ();
	}

	public void OnClickArrowLeft() {
		if(stateIdle.IsDiffScroll()) {
			return;
		}
		homeMoveController.MoveLeft ();
	}

	public void OnClickArrowRight() {
		if(stateIdle.IsDiffScroll()) {
			return;
		}
		homeMoveController.MoveRight ();
	}

	public void Disable () {
		isAvoid = true;

		Collider collider = buttonObject.GetComponent<Collider>();
		collider.enabled = false;

		gameObject.SetActive (false);
	}
}
