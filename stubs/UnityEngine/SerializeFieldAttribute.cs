// Stand-in for the Unity engine: the attribute SerializeField: Instantiate copies the fields it marks.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class SerializeFieldAttribute : Attribute
	{
	}
}
