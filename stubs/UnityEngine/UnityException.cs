// Stand-in for the Unity engine: an error raised by the engine.
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
	}
}
