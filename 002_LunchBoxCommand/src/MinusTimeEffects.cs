/*
 * Spawns MinusTimeEffect children under this object and destroys them all on request.
 */
using UnityEngine;

public class MinusTimeEffects : MonoBehaviour
{

	/// <summary>
	/// エフェクト作成.
	/// </summary>
	/// <param name="minusTimeValue">マイナス時間.</param>
	/// <param name="isCritical">クリティカルならtrue.</param>
	public void CreateMinusTimeEffect(int minusTimeValue, bool isCritical)
    {
        GameObject prefab = (GameObject)Instantiate(Resources.Load("Scenes/Home/MinusTimeEffect"));

		Vector3 pos = prefab.transform.localPosition;
		Vector3 scale = prefab.transform.localScale;

		// Position and scale are read before parenting and written back after it, so the prefab's
		// local values are kept instead of being adjusted to hold its world placement.
		prefab.transform.parent = this.transform;
		prefab.transform.localPosition = pos;
        prefab.transform.localScale = scale;

		// A critical effect ignores the prefab scale and uses scale 1.
		if( isCritical == true )
		{
			prefab.transform.localScale = Vector3.one;
		}

		prefab.GetComponent<MinusTimeEffect>().Init(minusTimeValue);

    }

    /// <summary>
	/// エフェクト削除.
    /// </summary>
    public void DeleteEffects()
    {
        foreach (Transform child in this.transform)
        {
            Destroy(child.gameObject);
        }
    }
}
