// Stand-in for the Unity player's frame loop (no Unity API of its own: used by host/ and the
// tests). It keeps the scene, sends the engine messages in Unity's order, resumes coroutines,
// destroys at the end of the frame and loads levels. One frame is 1/30 s scaled by Time.timeScale:
//   Start (scripts not started yet), the physics step, Update, coroutines, LateUpdate,
//   WaitForEndOfFrame coroutines, the destroy queue (OnDisable, OnDestroy), then a level load
//   asked for.
// A scene's build action is a level being loaded: the objects it makes get Awake and OnEnable
// when it returns (all Awakes first), as the objects of a loaded scene do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public static bool QuitRequested;

		static readonly List<GameObject> s_Scene = new List<GameObject>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> s_Delayed = new List<KeyValuePair<Object, double>>();
		static readonly List<GameObject> s_Deferred = new List<GameObject>();
		static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> s_Methods = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();
		static string s_PendingLoad;
		static bool s_InFrame;
		static bool s_Building;
		static long s_Stamp;

		// Built-in components that advance with time (animation, sound, particles) hook in here;
		// it runs after Update each frame.
		internal static event Action FrameUpdated;

		// The physics step, before Update, where trigger contacts are reported.
		internal static event Action PhysicsStep;

		// ---- The public surface ----

		// Destroys everything, forgets scenes, time, input and loaded assets; saves PlayerPrefs
		// and reads them again from Application.persistentDataPath.
		public static void Reset()
		{
			s_InFrame = false;
			s_Building = false;
			s_Deferred.Clear();
			foreach (GameObject go in s_Scene.ToArray())
			{
				if (!go.m_Destroyed && go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			s_Scene.Clear();
			s_Coroutines.Clear();
			s_PendingStart.Clear();
			s_DestroyQueue.Clear();
			s_Delayed.Clear();
			s_Scenes.Clear();
			s_PendingLoad = null;
			QuitRequested = false;
			Time.Reset();
			// A fixed seed makes every run repeat. A Unity player seeds Random differently at each
			// start.
			Random.seed = 0;
			Input.Reset();
			Resources.Reset();
			Application.Reset();
			PlayerPrefs.Reload();
		}

		public static void RegisterScene(string name, Action build)
		{
			s_Scenes[name] = build;
		}

		// What Application.LoadLevel does; called between frames, the level is loaded at once.
		public static void LoadScene(string name)
		{
			RequestLoad(name);
			if (!s_InFrame && s_PendingLoad != null)
			{
				DoLoad();
			}
		}

		public static void Frame()
		{
			if (s_InFrame)
			{
				throw new InvalidOperationException("Player.Frame called during a frame");
			}
			s_InFrame = true;
			try
			{
				Time.Advance();
				Input.BeginFrame();
				RunStarts();
				// One physics step runs per frame here. Unity runs FixedUpdate zero or more times
				// a frame, at its own fixed rate.
				if (PhysicsStep != null)
				{
					PhysicsStep();
				}
				Broadcast("Update");
				// Time-driven built-ins advance here, before the coroutines resume. Unity updates
				// animation after yield null and WaitForSeconds, just before LateUpdate.
				if (FrameUpdated != null)
				{
					FrameUpdated();
				}
				ResumeCoroutines(false);
				Broadcast("LateUpdate");
				ResumeCoroutines(true);
				ProcessDestroys();
				if (s_PendingLoad != null)
				{
					DoLoad();
				}
			}
			finally
			{
				s_InFrame = false;
			}
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / Time.FrameLength - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				Frame();
			}
		}

		// A finger on the screen (pixels from the bottom left), seen from the next frame on.
		public static void Press(Vector2 screenPosition)
		{
			Input.Press(screenPosition);
		}

		public static void Release()
		{
			Input.Release();
		}

		// One key press: down in the next frame, up in the one after.
		public static void Key(KeyCode key)
		{
			Input.Key(key);
		}

		// ---- Scene ----

		internal static void Register(GameObject go)
		{
			s_Scene.Add(go);
		}

		internal static List<GameObject> SceneObjects()
		{
			return s_Scene;
		}

		static List<MonoBehaviour> StartedBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Scene)
			{
				foreach (Component c in go.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_Started && mb.m_EnabledActive)
					{
						list.Add(mb);
					}
				}
			}
			return list;
		}

		static void CollectBehaviours(Transform t, List<Behaviour> list)
		{
			foreach (Component c in t.gameObject.m_Components)
			{
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					list.Add(b);
				}
			}
			foreach (Transform child in t.m_Children)
			{
				CollectBehaviours(child, list);
			}
		}

		// Sends Awake, OnEnable and OnDisable where the active state of a hierarchy changed.
		internal static void Refresh(GameObject root)
		{
			if (root.m_IsAsset || root.m_Destroyed)
			{
				return;
			}
			if (s_Building)
			{
				s_Deferred.Add(root);
				return;
			}
			List<Behaviour> list = new List<Behaviour>();
			CollectBehaviours(root.transform, list);
			Refresh(list);
		}

		static void Refresh(List<Behaviour> list)
		{
			foreach (Behaviour b in list)
			{
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null && !mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
				{
					mb.m_Awoken = true;
					Call(mb, "Awake", null);
				}
			}
			foreach (Behaviour b in list)
			{
				UpdateEnabled(b);
			}
		}

		internal static void UpdateEnabled(Behaviour b)
		{
			if (s_Building && b.m_GameObject != null)
			{
				s_Deferred.Add(b.m_GameObject);
				return;
			}
			MonoBehaviour mb = b as MonoBehaviour;
			bool active = !b.m_Destroyed && b.m_GameObject != null && b.m_GameObject.activeInHierarchy;
			if (!active && mb != null)
			{
				StopCoroutines(mb);
			}
			bool should = active && b.m_Enabled && (mb == null || mb.m_Awoken);
			if (should == b.m_EnabledActive)
			{
				return;
			}
			b.m_EnabledActive = should;
			if (!should && b is AudioSource)
			{
				// A source stops as its object goes inactive, not only when next asked.
				((AudioSource)b).Stop();
			}
			if (mb != null)
			{
				if (should && !mb.m_Started)
				{
					s_PendingStart.Add(mb);
				}
				Call(mb, should ? "OnEnable" : "OnDisable", null);
			}
		}

		static void RunStarts()
		{
			while (s_PendingStart.Count > 0)
			{
				MonoBehaviour[] pending = s_PendingStart.ToArray();
				s_PendingStart.Clear();
				foreach (MonoBehaviour mb in pending)
				{
					if (!mb.m_Started && mb.m_EnabledActive && !mb.m_Destroyed)
					{
						mb.m_Started = true;
						Call(mb, "Start", null);
					}
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in StartedBehaviours())
			{
				if (mb.m_EnabledActive && !mb.m_Destroyed)
				{
					Call(mb, message, null);
				}
			}
		}

		// ---- Messages ----

		static List<MethodInfo> Methods(Type type, string name)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!s_Methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, List<MethodInfo>>();
				s_Methods[type] = byName;
			}
			List<MethodInfo> list;
			if (!byName.TryGetValue(name, out list))
			{
				list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
						{
							list.Add(m);
						}
					}
				}
				byName[name] = list;
			}
			return list;
		}

		// The method a message reaches: with one parameter taking the value, else with none.
		internal static MethodInfo FindMessage(Type type, string name, object value)
		{
			MethodInfo none = null;
			MethodInfo one = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0 && none == null)
				{
					none = m;
				}
				else if (p.Length == 1 && one == null && (value == null || p[0].ParameterType.IsInstanceOfType(value)))
				{
					one = m;
				}
			}
			return value != null ? one ?? none : none ?? one;
		}

		static bool Call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMessage(mb.GetType(), name, value);
			if (m == null)
			{
				return false;
			}
			object[] args = null;
			ParameterInfo[] p = m.GetParameters();
			if (p.Length == 1)
			{
				Type pt = p[0].ParameterType;
				args = new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
				if (routine != null && name != "Awake" && name != "OnEnable" && name != "OnDisable" && name != "OnDestroy" && name != "Update" && name != "LateUpdate")
				{
					mb.StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, mb);
			}
			catch (Exception e)
			{
				Debug.LogException(e, mb);
			}
			return true;
		}

		// SendMessage to one object: every script on it with the method, if the object is active.
		internal static bool SendToObject(GameObject go, string name, object value)
		{
			if (go == null || !go.activeInHierarchy)
			{
				return false;
			}
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed)
				{
					received |= Call(mb, name, value);
				}
			}
			return received;
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			owner.m_Coroutines.Add(c);
			Step(c);
			return c;
		}

		// Runs a coroutine to its next yield; a yielded IEnumerator runs inside it.
		static void Step(Coroutine c)
		{
			while (!c.m_Done)
			{
				IEnumerator top = c.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, c.m_Owner);
					Stop(c);
					return;
				}
				if (c.m_Done)
				{
					return;
				}
				if (!more)
				{
					c.m_Stack.Pop();
					if (c.m_Stack.Count == 0)
					{
						Stop(c);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					c.m_Stack.Push((IEnumerator)y);
					continue;
				}
				c.m_Waiting = y;
				c.m_YieldFrame = Time.s_FrameCount;
				c.m_YieldStamp = ++s_Stamp;
				WaitForSeconds wait = y as WaitForSeconds;
				if (wait != null)
				{
					c.m_ResumeAt = Time.s_Time + wait.m_Seconds;
				}
				Coroutine other = y as Coroutine;
				if (other != null && !other.m_Done)
				{
					other.m_Waiters.Add(c);
				}
				return;
			}
		}

		static void Stop(Coroutine c)
		{
			if (c.m_Done)
			{
				return;
			}
			c.m_Done = true;
			s_Coroutines.Remove(c);
			c.m_Owner.m_Coroutines.Remove(c);
			foreach (Coroutine waiter in c.m_Waiters.ToArray())
			{
				if (!waiter.m_Done && waiter.m_Waiting == c)
				{
					Step(waiter);
				}
			}
		}

		static void StopCoroutines(MonoBehaviour owner)
		{
			if (owner.m_Coroutines.Count == 0)
			{
				return;
			}
			foreach (Coroutine c in owner.m_Coroutines.ToArray())
			{
				Stop(c);
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			long limit = s_Stamp;
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done || c.m_YieldStamp > limit)
				{
					continue;
				}
				if (c.m_Owner == null || !c.m_Owner.gameObject.activeInHierarchy)
				{
					Stop(c);
					continue;
				}
				object w = c.m_Waiting;
				bool ready;
				if (w is WaitForEndOfFrame)
				{
					ready = endOfFrame;
				}
				else if (endOfFrame || c.m_YieldFrame >= Time.s_FrameCount)
				{
					ready = false;
				}
				else if (w is Coroutine)
				{
					ready = ((Coroutine)w).m_Done;
				}
				else if (w is WaitForSeconds)
				{
					ready = Time.s_Time >= c.m_ResumeAt - 1e-6;
				}
				else
				{
					ready = IsDone(w);
				}
				if (ready)
				{
					Step(c);
				}
			}
		}

		// Something with an isDone (an AsyncOperation, a WWW) is waited for until it is done.
		static bool IsDone(object w)
		{
			if (w == null)
			{
				return true;
			}
			PropertyInfo p = w.GetType().GetProperty("isDone", typeof(bool));
			return p == null || (bool)p.GetValue(w, null);
		}

		// ---- Destroy ----

		internal static void QueueDestroy(Object obj, float t)
		{
			GameObject go = obj as GameObject;
			if (go == null && obj is Component)
			{
				go = ((Component)obj).gameObject;
			}
			if (go != null && go.m_IsAsset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (t > 0f)
			{
				s_Delayed.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
			}
			else if (!s_DestroyQueue.Contains(obj))
			{
				s_DestroyQueue.Add(obj);
			}
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, double> pair in s_Delayed.ToArray())
			{
				if (Time.s_Time >= pair.Value - 1e-6)
				{
					s_Delayed.Remove(pair);
					s_DestroyQueue.Add(pair.Key);
				}
			}
			while (s_DestroyQueue.Count > 0)
			{
				Object obj = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				List<Behaviour> one = new List<Behaviour>();
				if (c is Behaviour)
				{
					one.Add((Behaviour)c);
				}
				SendDestroyMessages(one);
				c.m_Destroyed = true;
				if (c.m_GameObject != null)
				{
					c.m_GameObject.m_Components.Remove(c);
				}
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			List<Behaviour> list = new List<Behaviour>();
			CollectBehaviours(go.transform, list);
			SendDestroyMessages(list);
			MarkDestroyed(go.transform);
			go.transform.SetParentRaw(null);
			s_Scene.RemoveAll(delegate(GameObject g) { return g.m_Destroyed; });
		}

		static void SendDestroyMessages(List<Behaviour> list)
		{
			foreach (Behaviour b in list)
			{
				if (b.m_EnabledActive)
				{
					b.m_EnabledActive = false;
					if (b is MonoBehaviour)
					{
						Call((MonoBehaviour)b, "OnDisable", null);
					}
				}
			}
			foreach (Behaviour b in list)
			{
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null)
				{
					StopCoroutines(mb);
					if (mb.m_Awoken && !mb.m_Destroyed)
					{
						Call(mb, "OnDestroy", null);
					}
				}
			}
		}

		static void MarkDestroyed(Transform t)
		{
			t.gameObject.m_Destroyed = true;
			foreach (Component c in t.gameObject.m_Components)
			{
				c.m_Destroyed = true;
			}
			foreach (Transform child in t.m_Children)
			{
				MarkDestroyed(child);
			}
		}

		// ---- Levels ----

		internal static void RequestLoad(string name)
		{
			if (!s_Scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.\nTo add a level to the build settings use the menu File->Build Settings...");
				return;
			}
			s_PendingLoad = name;
		}

		static void DoLoad()
		{
			string name = s_PendingLoad;
			s_PendingLoad = null;
			foreach (GameObject go in s_Scene.ToArray())
			{
				if (!go.m_Destroyed && go.transform.parent == null && !go.m_KeepOnLoad)
				{
					DestroyNow(go);
				}
			}
			Time.s_LevelTime = 0;
			Application.s_LoadedLevelName = name;
			s_Building = true;
			try
			{
				s_Scenes[name]();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				s_Building = false;
			}
			List<Behaviour> list = new List<Behaviour>();
			HashSet<Transform> roots = new HashSet<Transform>();
			foreach (GameObject go in s_Deferred)
			{
				if (!go.m_Destroyed && !go.m_IsAsset && roots.Add(go.transform.root))
				{
					CollectBehaviours(go.transform.root, list);
				}
			}
			s_Deferred.Clear();
			Refresh(list);
		}
	}
}
