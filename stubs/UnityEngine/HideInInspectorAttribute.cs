// Stand-in for the Unity engine: the attribute HideInInspector (read by the editor only).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspectorAttribute : Attribute
	{
	}
}
