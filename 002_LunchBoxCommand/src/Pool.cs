/*
 * A static table keeps one Pool per prefab. GetInstance first tops the pool up to prepareCount,
 * then reactivates an inactive instance or creates one if none is free. An instance goes back to
 * the pool by being deactivated, and destroyed instances are dropped on the next call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレハブごとのオブジェクトプール（非アクティブになったインスタンスを使い回す）
/// </summary>
public class Pool
{
	private static Dictionary<GameObject, Pool> mPools = new Dictionary<GameObject, Pool>();

	private GameObject mPrefab;
	private List<GameObject> mInstances = new List<GameObject>();

	/// <summary>
	/// 最初に取り出す時に、まとめて生成しておく数
	/// </summary>
	public int prepareCount = 0;

	private Pool(GameObject prefab)
	{
		mPrefab = prefab;
	}

	/// <summary>
	/// プレハブのプールを取得（無ければ作る）
	/// </summary>
	/// <param name="prefab">プレハブ</param>
	/// <returns>プール</returns>
	public static Pool GetObjectPool(GameObject prefab)
	{
		Pool pool = null;
		// A null prefab gets a new, unregistered pool whose GetInstance always returns null.
		if (prefab != null && mPools.TryGetValue(prefab, out pool))
		{
			return pool;
		}

		pool = new Pool(prefab);
		if (prefab != null)
		{
			mPools[prefab] = pool;
		}
		return pool;
	}

	/// <summary>
	/// 使っていないインスタンスを取り出す（足りなければ生成する）
	/// </summary>
	/// <param name="parent">親</param>
	/// <returns>アクティブにしたインスタンス、プレハブが無ければnull</returns>
	public GameObject GetInstance(Transform parent)
	{
		if (mPrefab == null) { return null; }

		// 破棄されたインスタンスは外す
		mInstances.RemoveAll(x => x == null);

		// Example: prepareCount 3 with one live instance creates two more, both inactive.
		while (mInstances.Count < prepareCount)
		{
			mInstances.Add(createInstance(parent));
		}

		// The first inactive instance found is reused.
		GameObject go = mInstances.Find(x => !x.activeSelf);
		if (go == null)
		{
			go = createInstance(parent);
			mInstances.Add(go);
		}

		go.transform.parent = parent;
		go.SetActive(true);
		return go;
	}

	private GameObject createInstance(Transform parent)
	{
		GameObject go = GameObject.Instantiate(mPrefab) as GameObject;
		go.transform.parent = parent;
		go.SetActive(false);
		return go;
	}
}
