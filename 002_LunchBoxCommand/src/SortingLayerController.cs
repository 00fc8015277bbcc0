/*
 * Apply stores a sorting layer name and walks this object and all of its descendants recursively.
 * On each object that has a ParticleSystem, it sets that object's Renderer sorting layer name and
 * sorting order to the stored values.
 */
using UnityEngine;

//Rendererを持つオブジェクトに付けるscript
public class SortingLayerController : MonoBehaviour
{

	string SortingLayerName;
	int SortingOrder;

	public int layerIndex;

	//大本のオブジェクトを対象にするか
	bool IsTargetParticleSystem = true;

	//layerを適応させる
	public void Apply (string layerName)
	{
		SortingLayerName = layerName;

		Set (gameObject);
	}
	private void Set (GameObject obj)
	{
		if (IsTargetParticleSystem) {
			if (obj.GetComponent<ParticleSystem> ()) {	//もしParticleSystemだったらrendererのsortingLayer、sortingOrderを適応
				obj.GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingLayerName = SortingLayerName;
				obj.GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingOrder = SortingOrder;
			}
		}

		//objの子だけ再帰していく
		for (int i = 0; i < obj.transform.childCount; i++) {
			// Recursion visits children depth-first, so nested particle objects are reached too.
			Set (obj.transform.GetChild (i).gameObject);
		}
	}
}
