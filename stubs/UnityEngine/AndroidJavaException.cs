// Stand-in for the Unity engine: an error thrown back from Java (there is no Java VM here).
using System;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
	}
}
