/*
 * Runs the startObject delegate when a chosen trigger fires, but only while save flags allow it.
 * The prepared flag must be unnamed or above zero, and the finished flag must read zero. Each
 * handler below repeats the same check and acts only when timing names its own trigger, so one
 * instance reacts to a single trigger.
 */
using UnityEngine;

public class FlagCheckStarter : GMonoBehaviour {

	public eTiming timing;
	public EventDelegate startObject;
	public string isPreparedFlagName;
	public string isFinishedFlagName;

	public enum eTiming
	{
		OnStart			,
		OnClick			,
		OnSceneLoaded	,
		OnSceneChanged	,
		OnTSceneDestroy	,
	};

	void Start()
	{
		// Example: with no prepared flag name and a finished flag of 0, startObject runs. A
		// prepared flag at 0 skips it, and so does a finished flag of 1 or more.
		if( timing == eTiming.OnStart )
		{
			if( string.IsNullOrEmpty( isPreparedFlagName ) || globalObject.cacheSave.GetFlagValue( isPreparedFlagName ) > 0 )
			{
				if( globalObject.cacheSave.GetFlagValue( isFinishedFlagName ) == 0 )
				{
					startObject.Execute();
				}
			}
		}
	}

	void OnClick()
	{
		if( timing == eTiming.OnClick )
		{
			if( string.IsNullOrEmpty( isPreparedFlagName ) || globalObject.cacheSave.GetFlagValue( isPreparedFlagName ) > 0 )
			{
				if( globalObject.cacheSave.GetFlagValue( isFinishedFlagName ) == 0 )
				{
					startObject.Execute();
				}
			}
		}
	}

	void OnSceneLoaded()
	{
		if( timing == eTiming.OnSceneLoaded )
		{
			if( string.IsNullOrEmpty( isPreparedFlagName ) || globalObject.cacheSave.GetFlagValue( isPreparedFlagName ) > 0 )
			{
				if( globalObject.cacheSave.GetFlagValue( isFinishedFlagName ) == 0 )
				{
					startObject.Execute();
				}
			}
		}
	}

	void OnSceneChanged()
	{
		if( timing == eTiming.OnSceneChanged )
		{
			if( string.IsNullOrEmpty( isPreparedFlagName ) || globalObject.cacheSave.GetFlagValue( isPreparedFlagName ) > 0 )
			{
				if( globalObject.cacheSave.GetFlagValue( isFinishedFlagName ) == 0 )
				{
					startObject.Execute();
				}
			}
		}
	}

	void OnTSceneDestoroy()
	{
		if( timing == eTiming.OnTSceneDestroy )
		{
			if( string.IsNullOrEmpty( isPreparedFlagName ) || globalObject.cacheSave.GetFlagValue( isPreparedFlagName ) > 0 )
			{
				if( globalObject.cacheSave.GetFlagValue( isFinishedFlagName ) == 0 )
				{
					startObject.Execute();
				}
			}
		}
	}
}
