// Stand-in for the Unity engine: the input of the device. There is no device: the start or a test sets the
// state with the Set... calls; Down/Up report a change since the previous frame.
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

		//---------------------------------------------------------------------
		// Stand-in only: what the start or a test feeds in
		//---------------------------------------------------------------------
		public static void SetMousePosition(Vector3 position)
		{
			mousePosition = position;
		}

		public static void SetMouseButton(int button, bool pressed)
		{
			sMouse[button] = pressed;
		}

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed) sKeys.Add(key);
			else sKeys.Remove(key);
		}

		public static void SetTouches(Touch[] touches)
		{
			sTouches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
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
