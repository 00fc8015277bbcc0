// Stand-in for the Tapjoy offer-wall SDK's placement (TapjoyUnity.TJPlacement): there is no Tapjoy
// service here, so a placement never has content; a content request answers OnContentReady with
// the content neither available nor ready, and OnContentDismiss never fires.
using System;

namespace TapjoyUnity
{
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnContentReady;
		public static event Action<TJPlacement> OnContentDismiss;

		private string mName;

		private TJPlacement(string name)
		{
			mName = name;
		}

		public static TJPlacement CreatePlacement(string name)
		{
			return new TJPlacement(name);
		}

		public string GetName()
		{
			return mName;
		}

		public bool IsContentAvailable()
		{
			return false;
		}

		public bool IsContentReady()
		{
			return false;
		}

		public void RequestContent()
		{
			if (OnContentReady != null)
			{
				OnContentReady(this);
			}
		}

		// Nothing to show.
		public void ShowContent()
		{
		}
	}
}
