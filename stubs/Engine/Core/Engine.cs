// Stand-in for the game engine's player loop (not the real engine): the live objects, the
// lifecycle messages and the frame that the start program and the tests drive with Tick.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static GameObject[] objectsSnapshot = new GameObject[0];
		static bool objectsChanged;

		// Every live MonoBehaviour, in creation order.
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> destroyQueue = new List<Object>();

		internal static bool inFrame;
		internal static int frame;

		// Live GameObjects in creation order. The list returned is a snapshot: objects made
		// afterwards are not in it, and objects destroyed afterwards are still in it (== null).
		public static IReadOnlyList<GameObject> Objects
		{
			get
			{
				if (objectsChanged)
				{
					objectsSnapshot = objects.ToArray();
					objectsChanged = false;
				}
				return objectsSnapshot;
			}
		}

		// Runs one frame of dt seconds of game time.
		public static void Tick(float dt)
		{
			if (inFrame)
			{
				Debug.LogError("Engine.Tick called inside a frame");
				return;
			}
			inFrame = true;
			frame++;
			Time.frameCount = frame;
			Time.deltaTime = dt;
			Time.time += dt;
			clock += dt;
			Input.BeginFrame();

			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour b in list)
			{
				if (!b.started && Runs(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in list)
			{
				if (b.started && Runs(b)) Send(b, "Update");
			}
			RunCoroutines();
			foreach (MonoBehaviour b in list)
			{
				if (b.started && Runs(b)) Send(b, "LateUpdate");
			}

			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			behaviours.RemoveAll(b => b.destroyed);
			inFrame = false;

			SceneManager.RunPendingLoad();
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.enabledState;
		}

		internal static void AddObject(GameObject go)
		{
			objects.Add(go);
			objectsChanged = true;
		}

		// Creates a component on go without any lifecycle message.
		internal static Component CreateComponent(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add " + type);
				return null;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			return c;
		}

		// The object and every object under it, depth first, parents before children.
		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(root.transform, list);
			return list;
		}

		static void AddSubtree(Transform t, List<GameObject> list)
		{
			list.Add(t.mGameObject);
			foreach (Transform child in t.children) AddSubtree(child, list);
		}

		// Brings every behaviour under root in line with its object's activity.
		internal static void RefreshTree(GameObject root)
		{
			foreach (GameObject go in Subtree(root))
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is Behaviour b) Refresh(b);
				}
			}
		}

		// Sends Awake, OnEnable or OnDisable as the behaviour's state now asks; stops the
		// coroutines of a behaviour whose object is no longer active.
		internal static void Refresh(Behaviour b)
		{
			if (b.refreshing || b.destroyed) return;
			b.refreshing = true;
			MonoBehaviour mb = b as MonoBehaviour;
			while (true)
			{
				bool live = !b.dying && b.mGameObject.activeInHierarchy;
				if (live && !b.awoken)
				{
					b.awoken = true;
					Send(mb, "Awake");
					continue;
				}
				bool enable = live && b.mEnabled;
				if (enable != b.enabledState)
				{
					b.enabledState = enable;
					Send(mb, enable ? "OnEnable" : "OnDisable");
					continue;
				}
				break;
			}
			b.refreshing = false;
			if (mb is not null && !b.mGameObject.activeInHierarchy) StopCoroutines(mb);
		}

		internal static void QueueDestroy(Object obj)
		{
			if (obj is null || obj.destroyed || obj.destroyQueued) return;
			obj.destroyQueued = true;
			destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed || obj.dying) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = Subtree(go);
				foreach (GameObject g in tree) g.dying = true;
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components.ToArray())
					{
						if (c is Behaviour b) Refresh(b);
					}
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components.ToArray())
					{
						if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
					}
				}
				go.transform.Attach(null);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components)
					{
						c.destroyed = true;
						if (c is MonoBehaviour mb) StopCoroutines(mb);
					}
				}
				objects.RemoveAll(g => g.destroyed);
				objectsChanged = true;
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroy: a Transform cannot be destroyed; destroy its GameObject");
			}
			else if (obj is Component c)
			{
				c.dying = true;
				if (c is Behaviour b) Refresh(b);
				if (c is MonoBehaviour mb)
				{
					if (mb.awoken) Send(mb, "OnDestroy");
					StopCoroutines(mb);
				}
				c.mGameObject.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		// Destroys every live object at once and forgets pending destroys and coroutines (a scene
		// change).
		internal static void DestroyAll()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.mParent is null) DestroyNow(go);
			}
			destroyQueue.Clear();
			coroutines.Clear();
			behaviours.RemoveAll(b => b.destroyed);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// The first method of that name (taking at most one parameter) on the class chain,
		// most derived class first, any access level.
		static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; found is null && t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				}
			}
			methods[(type, name)] = found;
			return found;
		}

		// Sends a lifecycle message (no arguments) to a behaviour; exceptions are logged.
		static void Send(MonoBehaviour mb, string message)
		{
			if (mb is null) return;
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m is null || m.GetParameters().Length != 0) return;
			Invoke(mb, m, null);
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is not MonoBehaviour mb || mb.destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), name);
				if (m is null) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					Type t = ps[0].ParameterType;
					object arg = hasValue ? value : null;
					if (arg is null && t.IsValueType) arg = Activator.CreateInstance(t);
					args = new[] { arg };
				}
				Invoke(mb, m, args);
			}
		}
	}
}
