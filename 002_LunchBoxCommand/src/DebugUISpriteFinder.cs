/*
 * Debug check that runs on the first Update after Start. It logs an error naming the object and
 * sprite for UISprites on this object and its children whose atlas is missing or named in
 * removeTargetStrs. Finder walks the transform tree recursively from this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugUISpriteFinder : MonoBehaviour {
	
	//初期化後一回だけ呼ぶ
	public bool chechDone = false;
	
	//どのアトラスが壊れたか確認する
	public string[] removeTargetStrs = {
		"Equipment",
		"Kitchen",
		"Visual_dictionary"
	};
	private List<string> removeTargetList = new List<string>();
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// The inspector array is copied into a list in Start, so changes to the array after Start
		// are not seen.
		foreach( string s in removeTargetStrs )
		{
			removeTargetList.Add( s );
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// The flag makes the check run once, and setting it back to false in the inspector runs it
		// again on the next frame.
		if(chechDone == false){
			Finder(this.transform);
			chechDone = true;
		}
	}
	
	private void Finder(Transform trs)
	{
		UISprite[] sprs = this.GetComponents<UISprite>();
		if(sprs != null)
		{
			foreach (UISprite spr in sprs)
			{
				// A missing atlas is checked first, so atlas.name is never read on null.
				if(spr.atlas == null || removeTargetList.Contains( spr.atlas.name ))
				{
					string errorLog = string.Format("Error: usedGameObjectName: ({0}) : spriteName ({1})",spr.gameObject.name,spr.name);
					Debug.LogError(errorLog);
				}
			}
		}
		sprs = this.GetComponentsInChildren<UISprite>();
		if(sprs != null)
		{
			foreach (UISprite spr in sprs)
			{
				if(spr.atlas == null || removeTargetList.Contains( spr.atlas.name ))
				{
					string errorLog = string.Format("Error: usedGameObjectName: ({0}) : spriteName ({1})",spr.gameObject.name,spr.name);
					Debug.LogError(errorLog);
				}
			}
		}
		for (int i = 0; i < trs.childCount; i++)
		{
			Transform trans = trs.GetChild (i);
			//測定
			Finder(trans.transform);
		}
	}
}
