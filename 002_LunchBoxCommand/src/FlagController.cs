/*
 * Changes one saved flag, named by flagName, at Start or on click depending on timing, then asks
 * the cache save to write locally.
 */
using UnityEngine;

public class FlagController : GMonoBehaviour {

	public eTiming timing;
	public eAction action;
	public string flagName;

	public enum eTiming
	{
		OnStart	,
		OnClick	,
	};

	public enum eAction
	{
		True		,
		False		,
		Invert		,
		Increment	,
		Decrement	,
		UIncrement	,
		UDecrement	,
	};

	void Start()
	{
		if( timing == eTiming.OnStart )
		{
			Action();
		}
	}

	void OnClick()
	{
		if( timing == eTiming.OnClick )
		{
			Action();
		}
	}

	/// <summary>
	/// Applies the chosen change through cacheSave and always ends with ReqSaveLocal, even after
	/// the default branch.
	/// </summary>
	void Action()
	{
		switch( action )
		{
		case eAction.True:
			globalObject.cacheSave.SetFlagValue( flagName, 1 );
			break;
		case eAction.False:
			globalObject.cacheSave.SetFlagValue( flagName, 0 );
			break;
		case eAction.Invert:
			// Invert maps 0 to 1, and any other value, such as 5, to 0.
			globalObject.cacheSave.SetFlagValue( flagName, ( globalObject.cacheSave.GetFlagValue( flagName ) == 0 ) ? 1 : 0 );
			break;
		case eAction.Increment:
			globalObject.cacheSave.AddFlagValue( flagName, 1 );
			break;
		case eAction.Decrement:
			globalObject.cacheSave.AddFlagValue( flagName, -1 );
			break;
		case eAction.UIncrement:
			globalObject.cacheSave.AddFlagValue( flagName, 1 );
			// If the stored value reads negative after adding 1, UIncrement pins it to
			// int.MaxValue.
			if( globalObject.cacheSave.GetFlagValue( flagName ) < 0 )
			{
				globalObject.cacheSave.SetFlagValue( flagName, int.MaxValue );
			}
			break;
		case eAction.UDecrement:
			globalObject.cacheSave.AddFlagValue( flagName, -1 );
			// UDecrement keeps the floor at zero: 0 becomes -1 and is then set back to 0.
			if( globalObject.cacheSave.GetFlagValue( flagName ) < 0 )
			{
				globalObject.cacheSave.SetFlagValue( flagName, 0 );
			}
			break;
		default:
			Debug.Log( " oh no ariehen" );
			break;
		}

		globalObject.cacheSave.ReqSaveLocal();
	}
}
