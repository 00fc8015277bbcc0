// Stand-in for the Unity engine: a bundle of assets. No engine assets can be read from a file here, so a
// bundle opens when its file exists and holds nothing.
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		/// The bundle of a file, or null when the file does not exist.
		public static AssetBundle LoadFromFile(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
			AssetBundle ab = new AssetBundle();
			ab.name = Path.GetFileName(path);
			return ab;
		}

		/// Always null: the bundle holds no assets.
		public Object LoadAsset(string name)
		{
			return null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
