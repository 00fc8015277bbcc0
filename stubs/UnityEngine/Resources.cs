// Stand-in for the Unity engine: the assets built into the game. The prefabs and art are not written.
// A blank placeholder stands in for a prefab: where the game ships one as Resources/<path>.json (the
// objects' names, components and children, and the few field values the prefab sets that the code
// reads), it is built from that; else a prefab whose
// name is a component class of the game loads as an object holding that component and an Animator with
// no clips (its art). Every other load finds nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		private static Dictionary<string, GameObject> sPlaceholders = new Dictionary<string, GameObject>();
		private static Dictionary<string, Type> sComponentTypes;

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return new T[0];
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		private static Object Load(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Type componentType = ComponentType(name);
			bool asObject = type == typeof(GameObject) || type == typeof(Object);

			GameObject prefab;
			if (!sPlaceholders.TryGetValue(path, out prefab))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				if (File.Exists(file))
				{
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
					{
						prefab = Build(doc.RootElement);
					}
				}
				else if (componentType != null)
				{
					prefab = new GameObject(name, false);
					Engine.NewComponent(prefab, componentType);
					if (componentType != typeof(Animator)) Engine.NewComponent(prefab, typeof(Animator));
				}
				sPlaceholders[path] = prefab;
			}
			if (prefab == null || asObject) return prefab;
			return prefab.GetComponent(type);
		}

		// { "name": ..., "components": [ class names ], "values": { "Class.field": value }, "children": [ the same ] }
		private static GameObject Build(JsonElement e)
		{
			GameObject go = new GameObject(e.GetProperty("name").GetString(), false);
			JsonElement list;
			if (e.TryGetProperty("components", out list))
			{
				foreach (JsonElement c in list.EnumerateArray()) Engine.NewComponent(go, ComponentType(c.GetString()));
			}
			if (e.TryGetProperty("values", out list))
			{
				foreach (JsonProperty v in list.EnumerateObject())
				{
					string[] member = v.Name.Split('.');
					Component c = go.GetComponent(ComponentType(member[0]));
					System.Reflection.FieldInfo f = c.GetType().GetField(member[1]);
					f.SetValue(c, v.Value.Deserialize(f.FieldType));
				}
			}
			if (e.TryGetProperty("children", out list))
			{
				foreach (JsonElement c in list.EnumerateArray())
				{
					GameObject child = Build(c);
					child.transform.mParent = go.transform;
					go.transform.mChildren.Add(child.transform);
				}
			}
			return go;
		}

		private static Type ComponentType(string name)
		{
			if (sComponentTypes == null)
			{
				sComponentTypes = new Dictionary<string, Type>();
				foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
					foreach (Type t in types)
					{
						if (t != null && !t.IsAbstract && typeof(Component).IsAssignableFrom(t)) sComponentTypes[t.Name] = t;
					}
				}
			}
			Type found;
			return sComponentTypes.TryGetValue(name, out found) ? found : null;
		}
	}
}
