using UnityEngine;

public class EventComponentPlatformBranch : MonoBehaviour
{
	[SerializeField] private GameObject	GoAppStore	;
	[SerializeField] private GameObject	GoAuMarket	;
	[SerializeField] private GameObject	GoGooglePlay;

	[SerializeField]private bool IsDebugMode		;
	[SerializeField]private bool EnableAppStore		;
	[SerializeField]private bool EnableAuMarket		;
	[SerializeField]private bool EnableGooglePlay	;

	private void Start()
	{
		bool tAppStore;
		bool tAuMarket;
		bool tGooglePlay;

		// デフォルトプラットフォーム挙動
#if UNITY_IPHONE
		tAppStore = true;
		tAuMarket = false;
		tGooglePlay = false;
#elif UNITY_ANDROID
		tAppStore = false;
		tAuMarket = false;
		tGooglePlay = true;
#else
		tAppStore = false;
		tAuMarket = false;
		tGooglePlay = true;
#endif

		if (IsDebugMode)
		{
			tAppStore		= EnableAppStore	;
			tAuMarket		= EnableAuMarket	;
			tGooglePlay	= EnableGooglePlay	;
		}

		Common.GoSetActive(GoAppStore	, tAppStore		);
		Common.GoSetActive(GoAuMarket	, tAuMarket		);
		Common.GoSetActive(GoGooglePlay	, tGooglePlay	);
	}
}
