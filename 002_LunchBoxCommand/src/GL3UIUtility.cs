/*
 * Instantiates a Resources prefab under a parent with a given name, or logs and returns null if
 * the path loads nothing.
 */
using UnityEngine;

/// <summary>
/// UIの汎用処理
/// </summary>
public class GL3UIUtility
{
	/// <summary>
	/// プレハブを読み込んで、親の下に生成する
	/// </summary>
	/// <param name="path">リソースのパス</param>
	/// <param name="parent">親</param>
	/// <param name="name">生成したオブジェクトの名前</param>
	/// <returns>生成したオブジェクト、読めなければnull</returns>
	public static GameObject LoadPrefab(string path, Transform parent, string name)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		if (!prefab)
		{
			Debug.Log("GL3UIUtility/LoadPrefab/Resources.Load ERROR! path=" + path);
			return null;
		}

		GameObject instance_go = GameObject.Instantiate(prefab) as GameObject;
		instance_go.name = name;
		// Setting the parent keeps the world position, so the local position is reset next.
		instance_go.transform.parent = parent;
		instance_go.transform.localPosition = Vector3.zero;

		return instance_go;
	}
}
