/*
 * Plays a named state on the target object's Animator when clicked, doing nothing if the target or
 * its Animator is missing.
 */
using UnityEngine;

/*
----------------------------------
AnimationBooter

アニメーションボタンクラス
*/

public class AnimationBooter : MonoBehaviour
{
	public GameObject target;					//< 起動ターゲット
	public string animationName = string.Empty;	//< アニメーション名
		
	private void OnClick()
	{
		if(target == null)
			return;
		
		Animator animatorInstance = target.GetComponent<Animator>();
		
		if(animatorInstance == null)
			return;
		
		animatorInstance.Play( animationName );
	}
}
