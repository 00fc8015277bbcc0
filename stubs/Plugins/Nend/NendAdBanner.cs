// Stand-in for the nend ad SDK's banner (NendUnityPlugin.AD.NendAdBanner): there is no ad network
// here, so no banner is ever received (AdReceived and AdClicked never fire) and nothing is shown.
using System;
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public class NendAdBanner : MonoBehaviour
	{
		public event EventHandler AdReceived;
		public event EventHandler AdClicked;

		public void SetAccount(string ios_api_key, int ios_spot_id, string android_api_key, int android_spot_id)
		{
		}

		public void Show()
		{
		}

		public void Hide()
		{
		}

		// Restarts the banner's loading: there is nothing to load.
		public void Resume()
		{
		}

		public void Destroy()
		{
			Destroy(gameObject);
		}
	}
}
