/*
 * Title-screen tap handler. Pressing plays the press animation, and releasing plays the tap
 * animation and the voice. BootNextScene either shows the agreement popup or moves to Home.
 */
using UnityEngine;
using System.Collections;

public class TapStart : GMonoBehaviour {
	
	Animator mAnimator;
	Animator animator{get{if(mAnimator == null){ mAnimator = transform.GetComponent<Animator>();} return mAnimator;}}
	
	public string voiceName;
	private float mVoiceLength;

	void OnClick(){
	}

	void OnPress(bool enable)
	{
		if( enable )
    	{
			animator.Play("GudePress");
		}
	    else
    	{
			animator.Play("TitleTapAnim");

			if( globalObject.soundManager.isNowPlayingSe(this.voiceName) == false ){
				globalObject.soundManager.PlaySE(this.voiceName, false);
		    	// Disables the collider once the voice starts, so later taps are ignored.
		    	GetComponent<BoxCollider>().enabled = false;
			}
	    }
	}
	
	//次のシーンにボタンを押して移行するスクリプト
	public void BootNextScene(){
		if ( globalObject.cacheSave.IsAcceptAgreement ==false ){
			PopupAgreement prefab = Resources.Load<PopupAgreement>("Panels/PopupAgreement");
			GameObject go = prefab.OpenByChildAndGetInstance();
			// If the agreement popup instance cannot be obtained, the code falls through and goes
			// to Home anyway.
			if(go){
				PopupAgreement popupAgreement = go.GetComponent<PopupAgreement>();
				popupAgreement.Init(this);
				return ;
			}
		}
		ChangeSceneToHome();

	}
	
	//次のシーンにボタンを押して移行するスクリプト
	public void ChangeSceneToHome(){
		
		//この周りにマスク処理をかましておく
		globalObject.blinderPanel.inputStealer.SetActive(true);

		StartCoroutine(this.VoiceEndBoot());
	}

	IEnumerator VoiceEndBoot(){
		// Home is loaded one second after the input block goes up.
		yield return new WaitForSeconds(1f);
        SceneManager.Search().ChangeSceneWithAnimation("Home");

	}
}
