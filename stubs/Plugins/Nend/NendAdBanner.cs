// Stand-in for the nend ad SDK's banner (NendUnityPlugin.AD.NendAdBanner): there is no ad network
// here, so no banner is ever received (AdReceived and AdClicked never fire); it keeps the accounts
// it was given and whether it is asked to show.
using System;
using NendUnityPlugin.Common;
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public class NendAdBanner : MonoBehaviour
	{
		public event EventHandler AdReceived;
		public event EventHandler AdClicked;

		public Account iosAccount;
		public Account androidAccount;
		public bool isShown;

		public void SetAccount(string ios_api_key, int ios_spot_id, string android_api_key, int android_spot_id)
		{
			iosAccount = new Account(ios_api_key, ios_spot_id);
			androidAccount = new Account(android_api_key, android_spot_id);
		}

		public void Show()
		{
			isShown = true;
		}

		public void Hide()
		{
			isShown = false;
		}

		// Restarts the banner's loading: there is nothing to load.
		public void Resume()
		{
		}

		public void Destroy()
		{
			isShown = false;
			Destroy(gameObject);
		}
	}
}
