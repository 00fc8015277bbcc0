// Stand-in for the nend ad SDK's interstitial load report (NendUnityPlugin.AD).
using System;

namespace NendUnityPlugin.AD
{
	public class NendAdInterstitialLoadEventArgs : EventArgs
	{
	}
}
