// The stand-in's own engine loop (no Unity counterpart): it holds the scene's objects, sends the
// messages Unity sends (Awake, OnEnable, OnApplicationPause(false) at the app's start, Start,
// Update, LateUpdate, OnDisable, OnDestroy), runs coroutines and Invoke, destroys objects at the
// end of the frame and loads the scenes that the host registers. The host and the tests drive time
// only through Step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public string MethodName;
			public float Time;
			public float Repeat;

			public Invocation(string methodName, float time, float repeat)
			{
				MethodName = methodName;
				Time = time;
				Repeat = repeat;
			}
		}

		private static readonly List<GameObject> Objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
		private static readonly HashSet<MonoBehaviour> Awoken = new HashSet<MonoBehaviour>();
		private static readonly List<KeyValuePair<Object, float>> DestroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<string, MethodInfo> Methods = new Dictionary<string, MethodInfo>();
		private static string _pendingScene;
		private static bool _started;

		/// <summary>Registers the builder that makes a scene's root objects, by scene name.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			Scenes[name] = builder;
		}

		/// <summary>Destroys every object and forgets scenes and time, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (var go in Objects.ToArray())
				DestroyNow(go);
			Objects.Clear();
			PendingStart.Clear();
			Awoken.Clear();
			DestroyQueue.Clear();
			Scenes.Clear();
			_pendingScene = null;
			_started = false;
			Application.loadedLevelName = "";
			Application.QuitRequested = false;
			Time.Reset();
			Input.Reset();
		}

		/// <summary>Advances the world by the given number of frames.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Frame();
		}

		/// <summary>Advances the world by whole frames covering the given game time.</summary>
		public static void Wait(float seconds)
		{
			Step(Mathf.Max(1, Mathf.CeilToInt(seconds / Time.fixedFrameTime)));
		}

		private static void Frame()
		{
			if (_pendingScene != null)
				LoadPendingScene();
			Time.Advance();
			RunStarts();
			foreach (var b in Behaviours())
				Call(b, "Update", null);
			// Only enabled behaviours on active objects reach here, so a disabled behaviour's
			// coroutines and Invoke calls wait until it is enabled again; Unity keeps running a
			// disabled behaviour's coroutines.
			foreach (var b in Behaviours())
			{
				RunInvocations(b);
				foreach (var c in b.Coroutines.ToArray())
					c.Step();
			}
			foreach (var b in Behaviours())
				Call(b, "LateUpdate", null);
			ProcessDestroyQueue();
		}

		/// <summary>Sends a message to every active behaviour, as Unity does for OnApplicationPause.</summary>
		public static void SendToAll(string methodName, object value)
		{
			foreach (var b in Behaviours())
				Call(b, methodName, value);
		}

		private static IEnumerable<MonoBehaviour> Behaviours()
		{
			return Objects.ToArray().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.ComponentList.OfType<MonoBehaviour>().ToArray())
				.Where(b => b.enabled && !b.IsDestroyed && b.gameObject.activeInHierarchy).ToArray();
		}

		private static void RunStarts()
		{
			while (PendingStart.Count > 0)
			{
				var batch = PendingStart.ToArray();
				PendingStart.Clear();
				foreach (var b in batch)
					if (!b.IsDestroyed && b.isActiveAndEnabled)
						Call(b, "Start", null);
					else if (!b.IsDestroyed)
						Awoken.Remove(b);
			}
		}

		private static void RunInvocations(MonoBehaviour b)
		{
			foreach (var invocation in b.Invocations.ToArray())
			{
				if (invocation.Time > Time.time + 1e-5f)
					continue;
				if (invocation.Repeat > 0f)
					invocation.Time += invocation.Repeat;
				else
					b.Invocations.Remove(invocation);
				Call(b, invocation.MethodName, null);
			}
		}

		internal static IEnumerable<GameObject> AllObjects()
		{
			return Objects.Where(g => !g.IsDestroyed).ToArray();
		}

		internal static void Register(GameObject go)
		{
			Objects.Add(go);
		}

		internal static void Awaken(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null || Awoken.Contains(b))
			{
				if (b != null && b.enabled)
					Call(b, "OnEnable", null);
				return;
			}
			Awoken.Add(b);
			Call(b, "Awake", null);
			if (b.IsDestroyed || !b.gameObject.activeInHierarchy)
				return;
			if (b.enabled)
			{
				Call(b, "OnEnable", null);
				PendingStart.Add(b);
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (var c in go.ComponentList.ToArray())
			{
				if (!go.activeInHierarchy)
					return;
				if (!c.IsDestroyed)
					Awaken(c);
			}
			foreach (var child in go.transform.Children.ToArray())
				if (child.gameObject.activeSelf)
					Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (var child in go.transform.Children.ToArray())
				if (child.gameObject.activeSelf)
					Deactivate(child.gameObject);
			foreach (var b in go.ComponentList.OfType<MonoBehaviour>().ToArray())
			{
				if (b.IsDestroyed || !Awoken.Contains(b))
					continue;
				b.StopAllCoroutines();
				if (b.enabled)
					Call(b, "OnDisable", null);
			}
		}

		internal static void Enable(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb == null)
				return;
			if (!Awoken.Contains(mb))
			{
				Awaken(mb);
				return;
			}
			Call(mb, "OnEnable", null);
			if (!PendingStart.Contains(mb))
				PendingStart.Add(mb);
		}

		internal static void Disable(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb != null && Awoken.Contains(mb))
				Call(mb, "OnDisable", null);
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null)
				return;
			DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		private static void ProcessDestroyQueue()
		{
			var due = DestroyQueue.Where(p => p.Value <= Time.time + 1e-5f).ToArray();
			foreach (var p in due)
			{
				DestroyQueue.Remove(p);
				DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.IsDestroyed)
				return;
			var go = obj as GameObject;
			if (go != null)
			{
				// The parent's components go first, so their OnDestroy still finds the children.
				bool active = go.activeInHierarchy;
				foreach (var c in go.ComponentList.ToArray())
					DestroyComponent(c, active);
				foreach (var child in go.transform.Children.ToArray())
					DestroyNow(child.gameObject);
				if (go.transform.parent != null)
					go.transform.parent.Children.Remove(go.transform);
				go.IsDestroyed = true;
				Objects.Remove(go);
				return;
			}
			var component = obj as Component;
			if (component != null)
			{
				DestroyComponent(component, component.gameObject.activeInHierarchy);
				component.gameObject.ComponentList.Remove(component);
				return;
			}
			obj.IsDestroyed = true;
		}

		private static void DestroyComponent(Component c, bool active)
		{
			if (c.IsDestroyed)
				return;
			var b = c as MonoBehaviour;
			if (b != null && Awoken.Contains(b))
			{
				b.StopAllCoroutines();
				b.CancelInvoke();
				if (active && b.enabled)
					Call(b, "OnDisable", null);
				Call(b, "OnDestroy", null);
				Awoken.Remove(b);
			}
			PendingStart.Remove(b);
			c.IsDestroyed = true;
		}

		internal static void LoadScene(string name)
		{
			_pendingScene = name;
		}

		private static void LoadPendingScene()
		{
			var name = _pendingScene;
			_pendingScene = null;
			Action builder;
			if (!Scenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered.");
				return;
			}
			foreach (var go in Objects.ToArray())
				if (go.transform.parent == null && !go.KeepOnLoad)
					DestroyNow(go);
			Application.loadedLevelName = name;
			Time.LevelLoaded();
			builder();
			// Every script's OnLevelWasLoaded receives 0 here, while Unity passes the loaded
			// level's build index.
			foreach (var b in Behaviours())
				Call(b, "OnLevelWasLoaded", 0);
			// The app starts with its first scene: each script hears it is not paused, after its Awake.
			if (!_started)
				SendToAll("OnApplicationPause", false);
			_started = true;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = type.FullName + ":" + name;
			MethodInfo method;
			if (Methods.TryGetValue(key, out method))
				return method;
			for (var t = type; t != null && method == null; t = t.BaseType)
				method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			Methods[key] = method;
			return method;
		}

		/// <summary>Calls a message by name, as Unity does, with or without its one argument.</summary>
		internal static bool Call(MonoBehaviour target, string name, object value)
		{
			var method = FindMethod(target.GetType(), name);
			if (method == null)
				return false;
			var parameters = method.GetParameters();
			object[] args = parameters.Length == 0 ? null : new[] { value ?? (parameters[0].HasDefaultValue ? parameters[0].DefaultValue : null) };
			object result;
			try
			{
				result = method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				// Unity logs an exception thrown by a message and goes on with the frame.
				Debug.LogException(e.InnerException);
				return true;
			}
			var routine = result as System.Collections.IEnumerator;
			if (routine != null)
				target.StartCoroutine(routine);
			return true;
		}
	}
}
