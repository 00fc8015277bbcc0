// Stand-in for the Unity engine: the input of the device. There is no device, so nothing is pressed or
// touched but the keys the host (a test) presses with SetKey; Down/Up report a change since the previous frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static bool[] sMouse = new bool[3];
		private static bool[] sMousePrev = new bool[3];
		private static HashSet<KeyCode> sKeys = new HashSet<KeyCode>();
		private static HashSet<KeyCode> sKeysPrev = new HashSet<KeyCode>();
		private static Touch[] sTouches = new Touch[0];

		public static bool multiTouchEnabled = true;

		public static Vector3 mousePosition { get; private set; }

		public static Touch[] touches
		{
			get { return (Touch[])sTouches.Clone(); }
		}

		public static int touchCount
		{
			get { return sTouches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return sTouches[index];
		}

		public static bool GetMouseButton(int button)
		{
			return sMouse[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return sMouse[button] && !sMousePrev[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return !sMouse[button] && sMousePrev[button];
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !sKeys.Contains(key) && sKeysPrev.Contains(key);
		}

		/// Not part of Unity's API: the host presses (true) or releases (false) a key of the device.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) sKeys.Add(key);
			else sKeys.Remove(key);
		}

		internal static void EndFrame()
		{
			sMouse.CopyTo(sMousePrev, 0);
			sKeysPrev = new HashSet<KeyCode>(sKeys);
		}

		internal static void Reset()
		{
			sMouse = new bool[3];
			sMousePrev = new bool[3];
			sKeys.Clear();
			sKeysPrev.Clear();
			sTouches = new Touch[0];
			mousePosition = Vector3.zero;
			multiTouchEnabled = true;
		}
	}
}
