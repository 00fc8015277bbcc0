/*
 * One debug row for an egg. Init records whether the player has made the egg at least once and
 * adds a prefix to the label of unmade eggs. The buttons then set DebugServer fields and call
 * Request.
 */
using UnityEngine;

/// <summary>
/// ずかんコンテンツ
/// </summary>
public class DebugDictionaryContents : GMonoBehaviour
{
	DataEgg.Data egg;
	UserEgg.Data user_egg;
	UILabel label;
	bool is_have;
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( DataEgg.Data _egg )
	{
		egg = _egg;
		
		label = transform.FindChild("Name").GetComponent<UILabel>();
		
		user_egg = UserEgg.GetEggDataById( egg.mId );
		// An egg with no user record counts the same as one made zero times.
		if( user_egg != null && user_egg.mMakeCount > 0 )
		{
			is_have = true;
			label.text = egg.mName;
		}
		else
		{
			is_have = false;
			label.text = "(未)" + egg.mName;
		}
	}
	
	/// <summary>
	/// ずかん登録（フレンド解放
	/// </summary>
	public void AddDictionary()
	{
		if(is_have)
		{
			return;
		}
		
		DebugServer.mAddEggId = egg.mId;
		DebugServer.Request();
	}
	
	/// <summary>
	/// おさんぽ解放
	/// </summary>
	public void GetSetif()
	{
		if(!is_have)
		{
			return;
		}
		
		// Skipped once both voice flags are set.
		if( user_egg.mIsUniqueVoice && user_egg.mIsRareUniqueVoice )
		{
			return;
		}
		
		DebugServer.mAddEggId = egg.mId;
		DebugServer.mIsGetSerif = true;
		DebugServer.Request();
	}
	
	/// <summary>
	/// 調理回数 +1
	/// </summary>
	public void AddMakeCount()
	{
		DebugServer.mAddEggId = egg.mId;
		DebugServer.Request();
	}
}
