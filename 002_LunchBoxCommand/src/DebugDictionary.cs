/*
 * Debug screen that builds one row per egg from a Resources prefab each time it is enabled. It can
 * also request that all eggs be unlocked and can show a total meal count.
 */
using UnityEngine;

/// <summary>
/// ずかん開放用
/// </summary>
public class DebugDictionary : GMonoBehaviour
{
	Object prefab;
	UIGrid grid;
	
	void OnEnable()
	{
		prefab = Resources.Load("DebugDictionaryContents");
		grid = transform.FindChild("DragPanel/Grid").GetComponent<UIGrid>();
		
		var EggList = DataEgg.GetEggDatas(false);
		foreach(var egg in EggList)
		{
			CreateInstance(prefab , egg);
		}
		
		grid.Reposition();
	}
	
	/// <summary>
	/// 全開放
	/// </summary>
	public void AllOpen()
	{
		DebugServer.mIsEggAllGet = true;
		DebugServer.Request();
	}
	
	/// <summary>
	/// 閉じる
	/// </summary>
	public void Submit()
	{
		Destroy(gameObject);
	}
	
	private void CreateInstance( Object prefab , DataEgg.Data egg )
	{
		GameObject obj = (GameObject)Instantiate( prefab );
		// Rows are parented to the grid so that Reposition lays them out.
		obj.transform.parent = grid.transform;
		
		obj.GetComponent<DebugDictionaryContents>().Init(egg);
	}
	
	public void SetEatCount( int num )
	{
		transform.FindChild("TotalEatCount").GetComponent<UILabel>().text = "総食事数 :" + num;
	}
}
