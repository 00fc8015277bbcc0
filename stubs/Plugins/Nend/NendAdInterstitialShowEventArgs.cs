// Stand-in for the nend ad SDK's interstitial show report (NendUnityPlugin.AD).
using System;

namespace NendUnityPlugin.AD
{
	public class NendAdInterstitialShowEventArgs : EventArgs
	{
	}
}
