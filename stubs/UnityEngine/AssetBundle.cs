// Stand-in for the Unity engine: a bundle of assets. The engine's own bundle format can't be read here; a
// bundle file is JSON instead, one member an asset, holding the serialized fields of the asset (a
// ScriptableObject table and the like), or for a GameObject asset (loaded as the object or one of its
// components) the blank placeholder prefab that Resources builds. A bundle opens when its file exists;
// an asset it does not hold, or a file that is not such JSON, loads as null.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		private static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions { IncludeFields = true };

		private JsonElement mAssets;

		/// The bundle of a file, or null when the file does not exist.
		public static AssetBundle LoadFromFile(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
			AssetBundle ab = new AssetBundle();
			ab.name = Path.GetFileName(path);
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllBytes(path)))
				{
					ab.mAssets = doc.RootElement.Clone();
				}
			}
			catch (JsonException)
			{
			}
			return ab;
		}

		/// The asset of the name, made as the type asked for from its fields; null when the bundle lacks it.
		public T LoadAsset<T>(string name) where T : Object
		{
			JsonElement fields;
			if (mAssets.ValueKind != JsonValueKind.Object || !mAssets.TryGetProperty(name, out fields)) return null;
			if (typeof(T) == typeof(GameObject) || typeof(Component).IsAssignableFrom(typeof(T)))
			{
				GameObject prefab = Resources.Build(fields);
				return typeof(T) == typeof(GameObject) ? prefab as T : prefab.GetComponent(typeof(T)) as T;
			}
			T asset = (T)fields.Deserialize(typeof(T), sOptions);
			asset.name = name;
			return asset;
		}

		/// Null: without the type asked for, the fields can't be made into an asset.
		public Object LoadAsset(string name)
		{
			return null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
