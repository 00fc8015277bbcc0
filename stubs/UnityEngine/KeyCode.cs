// Stand-in for the Unity engine: a key of the keyboard (Escape is the Android back key).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}
}
