// Stand-in for the nend ad SDK's interstitial click report (NendUnityPlugin.AD); no click ever
// comes, as no ad is shown.
using System;

namespace NendUnityPlugin.AD
{
	public class NendAdInterstitialClickEventArgs : EventArgs
	{
	}
}
