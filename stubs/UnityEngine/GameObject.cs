// Stand-in for the Unity engine: an object of the scene, holding a Transform and other components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		private Transform mTransform;
		private bool mActiveSelf = true;
		private string mTag = "Untagged";

		public int layer = 0;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		/// An asset (a prefab) is not part of the scene: nothing runs on it until it is instantiated.
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			if (inScene) Engine.Register(this);
		}

		public Transform transform
		{
			get { return mTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return mTag; }
			// Any string is stored here, unlike Unity, whose tag setter throws for a tag not
			// defined in the project.
			set { mTag = value; }
		}

		public bool activeSelf
		{
			get { return mActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (mDestroyed) return false;
				for (Transform t = mTransform; t != null; t = t.mParent)
				{
					if (!t.mGameObject.mActiveSelf) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value || mDestroyed) return;
			bool was = activeInHierarchy;
			mActiveSelf = value;
			Engine.ActiveChanged(this, was);
		}

		internal void SetActiveSilently(bool value)
		{
			mActiveSelf = value;
		}

		//---------------------------------------------------------------------
		// Components
		//---------------------------------------------------------------------
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = Engine.NewComponent(this, componentType);
			Engine.Awaken(c);
			return c;
		}

		public T GetComponent<T>()
		{
			Component c = GetComponent(typeof(T));
			return c == null ? default(T) : (T)(object)c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
			{
				if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			Collect(this, list, false, true);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length == 0 ? default(T) : all[0];
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, list, includeInactive, false);
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = mTransform; t != null; t = t.mParent)
			{
				T c = t.mGameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		private static void Collect<T>(GameObject go, List<T> list, bool includeInactive, bool selfOnly)
		{
			if (!selfOnly && !includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.mComponents)
			{
				if (!c.mDestroyed && c is T) list.Add((T)(object)c);
			}
			if (selfOnly) return;
			foreach (Transform child in go.mTransform.mChildren)
			{
				Collect(child.mGameObject, list, includeInactive, false);
			}
		}

		//---------------------------------------------------------------------
		// Messages
		//---------------------------------------------------------------------
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			// Each object is messaged with DontRequireReceiver, and options is only passed down to
			// the children, so no error is logged even when nothing receives. Unity logs an error
			// under RequireReceiver.
			Engine.SendMessage(this, methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in mTransform.mChildren.ToArray())
			{
				child.mGameObject.BroadcastMessage(methodName, value, options);
			}
		}

		//---------------------------------------------------------------------
		// Finding
		//---------------------------------------------------------------------
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool fromRoot = name[0] == '/';
			string path = fromRoot ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Engine.AllObjects())
			{
				if (go.name != first || !go.activeInHierarchy) continue;
				if (fromRoot && go.mTransform.mParent != null) continue;
				if (slash < 0) return go;
				Transform t = go.mTransform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that no object carries, defined or not, gives null here; Unity throws a
			// UnityException for a tag not defined in the project.
			foreach (GameObject go in Engine.AllObjects())
			{
				if (go.activeInHierarchy && go.mTag == tag) return go;
			}
			return null;
		}

	}
}
