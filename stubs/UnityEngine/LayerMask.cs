// Stand-in for the Unity engine: the layers of the project: Unity's built-in ones (no project layers are written).
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly string[] sLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		/// -1 for a name that is not a layer.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			return Array.IndexOf(sLayers, layerName);
		}
	}
}
