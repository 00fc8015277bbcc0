/*
 * Starts an animated change to the ExternalCollaboEvent scene on click; the first click moves the
 * state off IDLE for good, so later clicks return early.
 */
using UnityEngine;

public class ButtonExternalCollaboScene : MonoBehaviour {

	//========================================
	//	State
	//========================================
	private eState m_eState;
	private enum eState
	{
		IDLE,
		CHANGE_SCENE,
	};

	//----------------------------------------
	void Awake()
	{
		m_eState = eState.IDLE;
	}

	//----------------------------------------
	void OnClick()
	{
		if(m_eState != eState.IDLE) { return; }

		m_eState = eState.CHANGE_SCENE;

		var sm = SceneManager.Search();
		sm.ChangeSceneWithAnimation("ExternalCollaboEvent");
	}
}
