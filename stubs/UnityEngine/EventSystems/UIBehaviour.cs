// Stand-in for the Unity engine's UI package: its namespace UnityEngine.EventSystems, which MiniGameManager.cs
// names in a using directive without using any of its types; this base of the UI components keeps it there.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}
