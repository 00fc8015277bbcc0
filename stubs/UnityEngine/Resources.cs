// Stand-in for the Unity engine: the assets built into the game. The prefabs and art are not written.
// A blank placeholder stands in for a prefab: where the game ships one as Resources/<path>.json (the
// objects' names, components and children, nothing else), it is built from that; else a prefab whose
// name is a component class of the game loads as an object holding that component and an Animator with
// no clips (its art). Every other load finds nothing. A GameObject asset in a bundle is built the same way.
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

		// { "name": ..., "tag": ..., "active": false, "components": [ class names, or { "type": class name,
		// field: value } for the few values the prefab sets; an object field's value is the path of the
		// object below this one ("path:class" where the field's type leaves the component open), a
		// serializable class's (or a list of them) its fields as a component's ], "children": [ the same ] }
		internal static GameObject Build(JsonElement e)
		{
			GameObject go = new GameObject(e.GetProperty("name").GetString(), false);
			JsonElement list;
			if (e.TryGetProperty("tag", out list)) go.tag = list.GetString();
			if (e.TryGetProperty("active", out list)) go.SetActiveSilently(list.GetBoolean());
			List<KeyValuePair<Component, JsonElement>> values = new List<KeyValuePair<Component, JsonElement>>();
			if (e.TryGetProperty("components", out list))
			{
				foreach (JsonElement c in list.EnumerateArray())
				{
					if (c.ValueKind == JsonValueKind.String)
					{
						Engine.NewComponent(go, ComponentType(c.GetString()));
						continue;
					}
					values.Add(new KeyValuePair<Component, JsonElement>(Engine.NewComponent(go, ComponentType(c.GetProperty("type").GetString())), c));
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
			foreach (KeyValuePair<Component, JsonElement> component in values)
			{
				SetFields(component.Key, component.Value, go);
			}
			return go;
		}

		private static void SetFields(object target, JsonElement e, GameObject go)
		{
			foreach (JsonProperty value in e.EnumerateObject())
			{
				if (value.Name == "type") continue;
				System.Reflection.FieldInfo field = FindField(target.GetType(), value.Name);
				field.SetValue(target, Value(field.FieldType, value.Value, go));
			}
		}

		private static object Value(Type type, JsonElement value, GameObject go)
		{
			if (typeof(Object).IsAssignableFrom(type))
			{
				string[] path = value.GetString().Split(':');
				GameObject target = go.transform.Find(path[0]).gameObject;
				return type == typeof(GameObject) ? target : (object)target.GetComponent(path.Length > 1 ? ComponentType(path[1]) : type);
			}
			if (type.IsEnum) return Enum.ToObject(type, value.GetInt32());
			if (Engine.IsSerializedByValue(type))
			{
				object o = Activator.CreateInstance(type, true);
				SetFields(o, value, go);
				return o;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Engine.IsSerializedByValue(type.GetGenericArguments()[0]))
			{
				System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (JsonElement item in value.EnumerateArray()) list.Add(Value(type.GetGenericArguments()[0], item, go));
				return list;
			}
			return value.Deserialize(type);
		}

		private static System.Reflection.FieldInfo FindField(Type type, string name)
		{
			for (; type != null; type = type.BaseType)
			{
				System.Reflection.FieldInfo field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
				if (field != null) return field;
			}
			return null;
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
