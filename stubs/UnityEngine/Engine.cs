// Stand-in for the Unity engine: the player loop that Unity runs. Not part of Unity's API: the start and the
// tests call RunFrame to run one frame and Reset to start clean.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static List<GameObject> sObjects = new List<GameObject>();
		private static List<Coroutine> sCoroutines = new List<Coroutine>();
		private static List<Object> sDestroys = new List<Object>();
		private static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

		//---------------------------------------------------------------------
		// Public: the frame and the reset
		//---------------------------------------------------------------------
		/// Runs one frame: Time advances, pending Start()s run, then Update, the animation events of the states
		/// that ended, coroutines, LateUpdate, end-of-frame coroutines, and the destroys asked for.
		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);

			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb && !mb.mStarted && mb.isActiveAndEnabled && mb.mAwoken)
				{
					mb.mStarted = true;
					IEnumerator routine = CallLifecycle(mb, "Start") as IEnumerator;
					if (routine != null && mb) StartCoroutine(mb, routine);
				}
			}
			// Unity also calls FixedUpdate, at a fixed timestep, and OnGUI on active behaviours;
			// this loop calls neither.
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb && mb.mStarted && mb.isActiveAndEnabled) CallLifecycle(mb, "Update");
			}
			foreach (Object o in FindObjects(typeof(Animator)))
			{
				Animator animator = (Animator)o;
				if (animator && animator.enabled) animator.SendEndEvent();
			}
			RunCoroutines(false);
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb && mb.mStarted && mb.isActiveAndEnabled) CallLifecycle(mb, "LateUpdate");
			}
			RunCoroutines(true);
			RunDestroys();
			Input.EndFrame();
		}

		/// The host sends the application going to the background (true) and back (false): OnApplicationPause
		/// to every active behaviour.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb || !mb.isActiveAndEnabled) continue;
				MethodInfo m = FindMethod(mb.GetType(), "OnApplicationPause", paused, true);
				if (m != null && m.GetParameters().Length == 1) Invoke(mb, m, paused);
			}
		}

		/// Destroys every object and clears the engine's static state (Time, Input, scene requests, log
		/// listeners, coroutines).
		public static void Reset()
		{
			Application.ClearListeners();
			// OnDestroy may make new objects: destroy until none is left.
			for (int round = 0; round < 10 && sObjects.Count > 0; round++)
			{
				foreach (GameObject go in sObjects.ToArray())
				{
					if (go && go.transform.mParent == null) DestroyNow(go);
				}
			}
			foreach (GameObject go in sObjects)
			{
				go.mDestroyed = true;
			}
			sObjects.Clear();
			sCoroutines.Clear();
			sDestroys.Clear();
			Time.Reset();
			Input.Reset();
			SceneManagement.SceneManager.requestedScenes.Clear();
		}

		//---------------------------------------------------------------------
		// Objects
		//---------------------------------------------------------------------
		internal static void Register(GameObject go)
		{
			sObjects.Add(go);
		}

		internal static GameObject[] AllObjects()
		{
			return sObjects.ToArray();
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in sObjects.ToArray())
			{
				if (!go || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go))
				{
					yield return go;
					continue;
				}
				foreach (Component c in go.mComponents.ToArray())
				{
					if (c && type.IsInstanceOfType(c)) yield return c;
				}
			}
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in sObjects.ToArray())
			{
				foreach (Component c in go.mComponents)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) list.Add(mb);
				}
			}
			return list;
		}

		internal static Component NewComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = go;
			go.mComponents.Add(c);
			return c;
		}

		/// Awake then OnEnable, as Unity does when a behaviour is added to, or its object becomes, active.
		internal static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !mb || !mb.gameObject.activeInHierarchy) return;
			if (!mb.mAwoken)
			{
				mb.mAwoken = true;
				CallLifecycle(mb, "Awake");
			}
			if (mb && mb.enabled && !mb.mEnableCalled && mb.gameObject.activeInHierarchy)
			{
				mb.mEnableCalled = true;
				CallLifecycle(mb, "OnEnable");
			}
		}

		private static void Disable(MonoBehaviour mb)
		{
			if (!mb.mEnableCalled) return;
			mb.mEnableCalled = false;
			CallLifecycle(mb, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) Awaken(mb);
			else Disable(mb);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now) return;
			ActiveChangedTree(go, now);
		}

		private static void ActiveChangedTree(GameObject go, bool now)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb) continue;
				if (now)
				{
					Awaken(mb);
				}
				else
				{
					Disable(mb);
					StopCoroutines(mb);
				}
			}
			foreach (Transform child in go.transform.mChildren.ToArray())
			{
				if (child.gameObject.activeSelf) ActiveChangedTree(child.gameObject, now);
			}
		}

		//---------------------------------------------------------------------
		// Destroy
		//---------------------------------------------------------------------
		/// Destroys the object at the end of the frame, as Unity does.
		internal static void ScheduleDestroy(Object obj)
		{
			sDestroys.Add(obj);
		}

		private static void RunDestroys()
		{
			while (sDestroys.Count > 0)
			{
				Object obj = sDestroys[0];
				sDestroys.RemoveAt(0);
				if (obj) DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				Transform parent = go.transform.mParent;
				bool active = go.activeInHierarchy;
				DestroyTree(go, active);
				if (parent != null) parent.mChildren.Remove(go.transform);
				go.transform.mParent = null;
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
					return;
				}
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.mComponents.Remove(c);
				return;
			}
			obj.mDestroyed = true;
		}

		private static void DestroyTree(GameObject go, bool active)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				DestroyComponent(c, active);
			}
			foreach (Transform child in go.transform.mChildren.ToArray())
			{
				DestroyTree(child.gameObject, active && child.gameObject.activeSelf);
			}
			go.mDestroyed = true;
			sObjects.Remove(go);
		}

		private static void DestroyComponent(Component c, bool active)
		{
			if (c.mDestroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (active) Disable(mb);
				if (mb.mAwoken) CallLifecycle(mb, "OnDestroy");
				StopCoroutines(mb);
			}
			c.mDestroyed = true;
		}

		//---------------------------------------------------------------------
		// Instantiate
		//---------------------------------------------------------------------
		internal static Object Clone(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if (srcGo == null && srcComp == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			if (srcGo == null) srcGo = srcComp.gameObject;

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(srcGo, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			root.name = srcGo.name + "(Clone)";
			if (root.activeInHierarchy) ActiveChangedTree(root, true);
			return srcComp == null ? root : map[srcComp];
		}

		private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.SetActiveSilently(src.activeSelf);
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.mComponents)
			{
				if (c is Transform || c.mDestroyed) continue;
				map[c] = NewComponent(dst, c.GetType());
			}
			foreach (Transform child in src.transform.mChildren)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.mParent = dst.transform;
				dst.transform.mChildren.Add(cc.transform);
			}
			return dst;
		}

		private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			Behaviour b = src as Behaviour;
			if (b != null) ((Behaviour)dst).SetEnabledSilently(b.enabled);
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// What Unity serializes: public fields and [SerializeField] ones, not [NonSerialized]; the
					// others keep what the new component's constructor gave them.
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeFieldAttribute), true)) continue;
					f.SetValue(dst, Repoint(f.GetValue(src), map));
				}
			}
		}

		private static object Repoint(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : value;
			}
			Array arr = value as Array;
			if (arr != null && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Repoint(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			// A serialized list is the copy's own, as Unity copies it (e.g. a button's onClick).
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Repoint(item, map));
				return copy;
			}
			// So is a serializable class of the game's (e.g. an EventDelegate, its target the copy's).
			if (value != null && IsSerializedByValue(value.GetType()))
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					f.SetValue(copy, Repoint(f.GetValue(value), map));
				}
				return copy;
			}
			// Any other value is returned as it is, so a delegate or Dictionary field stays shared
			// with the original and a null field of a [Serializable] class stays null. Unity
			// serializes neither delegates nor dictionaries, so its clone keeps what its
			// constructor gave such a field, and it never leaves a [Serializable] class field
			// null.
			return value;
		}

		/// A class that Unity serializes by value: [Serializable], not a delegate, nor the framework's own.
		internal static bool IsSerializedByValue(Type type)
		{
			return type.IsClass && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);
		}

		//---------------------------------------------------------------------
		// Calling the scripts
		//---------------------------------------------------------------------
		private static MethodInfo FindMethod(Type type, string name, object value, bool withValue)
		{
			string key = type.FullName + ":" + name + ":" + (withValue ? (value == null ? "null" : value.GetType().FullName) : "-");
			MethodInfo found;
			if (sMethods.TryGetValue(key, out found)) return found;
			MethodInfo zero = null;
			MethodInfo one = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 && zero == null) zero = m;
					if (ps.Length == 1 && one == null && (value == null ? !ps[0].ParameterType.IsValueType || !withValue : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
				}
				if (zero != null || one != null) break;
			}
			found = withValue && value != null ? (one ?? zero) : (zero ?? one);
			sMethods[key] = found;
			return found;
		}

		private static object Invoke(MonoBehaviour mb, MethodInfo m, object value)
		{
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		private static object CallLifecycle(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, null, false);
			if (m == null || m.GetParameters().Length != 0) return null;
			return Invoke(mb, m, null);
		}

		/// Calls a method of a script by name (StartCoroutine(string)); null when there is none.
		internal static object CallMethod(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, null, false);
			if (m == null) return null;
			return Invoke(mb, m, null);
		}

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.mComponents.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb) continue;
					MethodInfo m = FindMethod(mb.GetType(), name, value, value != null);
					if (m == null) continue;
					received = true;
					Invoke(mb, m, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		//---------------------------------------------------------------------
		// Coroutines
		//---------------------------------------------------------------------
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(mb, routine);
			sCoroutines.Add(c);
			Step(c);
			return c;
		}

		private static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in sCoroutines.ToArray())
			{
				if (c.mOwner == (object)mb) Finish(c);
			}
		}

		/// Runs a coroutine up to its next yield, entering nested IEnumerators at once.
		private static void Step(Coroutine c)
		{
			while (!c.mDone)
			{
				IEnumerator top = c.mStack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.mDone) return;
				if (!moved)
				{
					c.mStack.Pop();
					if (c.mStack.Count == 0)
					{
						Finish(c);
						return;
					}
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					c.mStack.Push(nested);
					continue;
				}
				c.mWait = y;
				c.mWaitFrame = Time.frameCount;
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null) c.mWaitUntil = Time.time + ws.mSeconds;
				return;
			}
		}

		private static void Finish(Coroutine c)
		{
			c.mDone = true;
			sCoroutines.Remove(c);
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in sCoroutines.ToArray())
			{
				if (c.mDone) continue;
				if (!c.mOwner || !c.mOwner.gameObject.activeInHierarchy)
				{
					Finish(c);
					continue;
				}
				if (!Ready(c, endOfFrame)) continue;
				Step(c);
			}
		}

		private static bool Ready(Coroutine c, bool endOfFrame)
		{
			object y = c.mWait;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || c.mWaitFrame >= Time.frameCount) return false;
			if (y is WaitForSeconds) return Time.time >= c.mWaitUntil;
			Coroutine other = y as Coroutine;
			if (other != null) return other.mDone;
			return true;
		}
	}
}
