// Stand-in for the Unity engine's UI package: its namespace UnityEngine.UI, which AchievementManager.cs and
// AchievementSlot.cs name in using directives without using any of its types; this base of the UI graphics
// keeps it there.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
	}
}
