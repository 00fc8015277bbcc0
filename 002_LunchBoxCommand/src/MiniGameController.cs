/*
 * Lazily fetches and caches the MiniGameManager on the same GameObject; IsInitialized gates the
 * manager's load.
 */
using UnityEngine;

public class MiniGameController : GMonoBehaviour
{
	MiniGameManager mMiniGameManager;

    MiniGameManager miniGameManager
	{
		get
		{
			if (!mMiniGameManager)
			{
				mMiniGameManager = GetComponent<MiniGameManager>();
			}
			return mMiniGameManager;
		}
	}

	[HideInInspector]
	public bool IsInitialized;
}
