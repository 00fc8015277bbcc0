// Stand-in for the Tapjoy SDK's runtime callbacks behaviour (TapjoyUnity.TapjoyRuntimeCallbacks),
// which the game's TapjoyCallbacksSample overrides; no Fyber user ID unless a subclass gives one.
using UnityEngine;

namespace TapjoyUnity
{
	public class TapjoyRuntimeCallbacks : MonoBehaviour
	{
		public virtual string GetFyberUserId()
		{
			return string.Empty;
		}
	}
}
