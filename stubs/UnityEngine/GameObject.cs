// Stand-in for Unity's GameObject: a named object with components, a transform and an active
// state, living in the stand-in's scene (Engine) unless it is a prefab template.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> ComponentList = new List<Component>();
		internal bool KeepOnLoad;
		internal bool IsAsset;
		internal bool Awoken;
		private bool _activeSelf = true;
		private Transform _transform;

		public string tag = "Untagged";
		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var type in components)
				AddComponent(type);
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			IsAsset = asset;
			_transform = new Transform();
			_transform.Owner = this;
			ComponentList.Add(_transform);
			if (!asset)
				Engine.Register(this);
		}

		public Transform transform { get { return _transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return _activeSelf; } }

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (IsDestroyed || !_activeSelf || IsAsset)
					return false;
				var parent = _transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			bool nowActive = activeInHierarchy;
			if (!wasActive && nowActive)
				Engine.Activate(this);
			else if (wasActive && !nowActive)
				Engine.Deactivate(this);
		}

		internal void SetActiveSilently(bool value)
		{
			_activeSelf = value;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var root in Engine.AllObjects().Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
				{
					var found = root.transform.Find(parts[1]);
					if (found != null && found.gameObject.activeInHierarchy)
						return found.gameObject;
				}
				return null;
			}
			return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			return Engine.AllObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			component.Owner = this;
			ComponentList.Add(component);
			if (activeInHierarchy)
				Engine.Awaken(component);
			return component;
		}

		internal void AttachClone(Component component)
		{
			component.Owner = this;
			ComponentList.Add(component);
		}

		private IEnumerable<Component> Live
		{
			get { return ComponentList.Where(c => !c.IsDestroyed); }
		}

		public T GetComponent<T>()
		{
			return Live.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type)
		{
			return Live.FirstOrDefault(type.IsInstanceOfType);
		}

		public Component GetComponent(string type)
		{
			return Live.FirstOrDefault(c => c.GetType().Name == type);
		}

		public T[] GetComponents<T>()
		{
			return Live.OfType<T>().ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			return Live.Where(type.IsInstanceOfType).ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>(false).FirstOrDefault();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var result = new List<T>();
			Collect(this, includeInactive, result);
			return result.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
		{
			if (!includeInactive && !go._activeSelf)
				return;
			result.AddRange(go.Live.OfType<T>());
			foreach (var child in go.transform.Children)
				Collect(child.gameObject, includeInactive, result);
		}

		/// <summary>
		/// The walk up through the parents never checks whether an object is active, so this can
		/// return a component on an inactive object; Unity, by default, returns only components on
		/// active GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		/// <summary>
		/// This also collects from inactive objects on the way up, which Unity leaves out by
		/// default.
		/// </summary>
		public T[] GetComponentsInParent<T>()
		{
			var result = new List<T>();
			for (var t = transform; t != null; t = t.parent)
				result.AddRange(t.gameObject.GetComponents<T>());
			return result.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in Live.OfType<MonoBehaviour>().ToArray())
				received |= Engine.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null);
		}

		/// <summary>
		/// No error is logged when no component receives the call, unlike Unity, whose
		/// BroadcastMessage defaults to RequireReceiver and logs an error then.
		/// </summary>
		public void BroadcastMessage(string methodName, object value)
		{
			foreach (var c in GetComponentsInChildren<MonoBehaviour>())
				Engine.Call(c, methodName, value);
		}
	}
}
