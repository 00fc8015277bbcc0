// Stand-in for the nend ad SDK's interstitial (NendUnityPlugin.AD.NendAdInterstitial): there is no
// ad network here, so a load answers AdLoaded with nothing loaded and a show answers AdShown with
// nothing shown; AdClicked never fires.
using System;

namespace NendUnityPlugin.AD
{
	public class NendAdInterstitial
	{
		private static NendAdInterstitial mInstance;

		public static NendAdInterstitial Instance
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = new NendAdInterstitial();
				}
				return mInstance;
			}
		}

		public event EventHandler<NendAdInterstitialClickEventArgs> AdClicked;
		public event EventHandler<NendAdInterstitialLoadEventArgs> AdLoaded;
		public event EventHandler<NendAdInterstitialShowEventArgs> AdShown;

		public void Load(string api_key, string spot_id)
		{
			if (AdLoaded != null)
			{
				AdLoaded(this, new NendAdInterstitialLoadEventArgs());
			}
		}

		public void Show(string spot_id)
		{
			if (AdShown != null)
			{
				AdShown(this, new NendAdInterstitialShowEventArgs());
			}
		}
	}
}
