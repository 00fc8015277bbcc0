// Stand-in for the Unity engine: the orientation of the screen.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Portrait = 1,
		PortraitUpsideDown = 2,
	}
}
