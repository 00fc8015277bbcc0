/*
 * Caches its Animator lazily and can spawn a serif effect prefab; Init only clears IsDisplaySerif
 * and ignores its argument.
 */
using UnityEngine;

public class DictionaryEgg:MonoBehaviour
{
	[SerializeField]
	private GameObject serifEffectPrefab;

	public bool IsDisplaySerif;

	private Animator mAnimator;
	private Animator animator
	{
		get{
			if(mAnimator == null){
				mAnimator = GetComponent<Animator>();
			}

			return mAnimator;
		}
	}

	public void Init(string _serifName)
	{
        IsDisplaySerif = false;
	}

	public void PlayTapSE()
	{
	}

	private void CreateSerifEffect(string serifName)
	{
		GameObject instance = Instantiate(serifEffectPrefab) as GameObject;
		// The effect is parented under SerifSpawn, a child of this object's parent, then rescaled
		// to one.
		instance.transform.parent = transform.parent.FindChild("SerifSpawn");
		instance.transform.localScale = Vector3.one;
		instance.GetComponent<EggSerif>().InitDictionary( serifName );
	}
}
