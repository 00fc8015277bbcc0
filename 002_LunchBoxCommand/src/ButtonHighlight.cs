/*
 * Plays a highlight animation once on the child "Anim" object. On starts the "ButtonHighlight"
 * state, and later calls do nothing until Reflesh clears the flag. IsAnimating reports whether
 * that child is active.
 */
using UnityEngine;

public class ButtonHighlight : MonoBehaviour {

	private GameObject mAnimObj;

	private GameObject animObj
	{
		get 
		{
			if( mAnimObj == null )
			{
				mAnimObj = transform.FindChild("Anim").gameObject;
			}

			return mAnimObj;
		}
	}

	private void Init()
	{
		animObj.SetActive(true);
	}

	private bool isPlayed = false;

	//ハイライトさせる.
	public void On()
	{
		if( isPlayed == false )
		{
			Animator animator = animObj.GetComponent<Animator>();
			// Play is skipped while layer 0 is already in that state, so a running highlight is
			// not restarted.
			if( animator.GetCurrentAnimatorStateInfo(0).IsName("ButtonHighlight") == false )
			{
				animator.Play("ButtonHighlight");	
			}
		}

		isPlayed = true;
	}

	//次回再生可能に
	public void Reflesh()
	{
		isPlayed = false;
	}

	//アニメ中か確認.
	public bool IsAnimating()
	{
		return animObj.activeSelf;
	}


	void Update () {
	}
}
