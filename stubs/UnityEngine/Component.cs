// Stand-in for Unity's Component, Behaviour and MonoBehaviour: components with messages,
// coroutines and Invoke, driven by the stand-in's frame loop (Engine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject Owner;

		public GameObject gameObject { get { return Owner; } }
		public Transform transform { get { return Owner.transform; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public override string name
		{
			get { return Owner != null ? Owner.name : base.name; }
			set { if (Owner != null) Owner.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return Owner.tag; }
			set { Owner.tag = value; }
		}

		public T GetComponent<T>() { return Owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return Owner.GetComponent(type); }
		public Component GetComponent(string type) { return Owner.GetComponent(type); }
		public T[] GetComponents<T>() { return Owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return Owner.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return Owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return Owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return Owner.GetComponentInParent<T>(); }
		public bool CompareTag(string value) { return Owner.CompareTag(value); }

		public void SendMessage(string methodName) { Owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { Owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Owner.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { Owner.SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName) { Owner.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { Owner.BroadcastMessage(methodName, value); }
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (Owner != null && Owner.activeInHierarchy)
				{
					if (value)
						Engine.Enable(this);
					else
						Engine.Disable(this);
				}
			}
		}

		internal void SilentlyDisable()
		{
			_enabled = false;
		}

		internal void SilentlyEnable(bool value)
		{
			_enabled = value;
		}

		public bool isActiveAndEnabled { get { return _enabled && Owner != null && Owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal readonly List<Engine.Invocation> Invocations = new List<Engine.Invocation>();

		public bool useGUILayout = true;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		/// <summary>
		/// This stub starts a coroutine even when the behaviour's object is inactive. Unity then
		/// logs an error and starts nothing.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(this, routine);
			Coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var method = Engine.FindMethod(GetType(), methodName);
			var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			var coroutine = StartCoroutine(routine);
			coroutine.MethodName = methodName;
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in Coroutines.ToArray())
				if (c.Root == routine)
					c.Stop();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var c in Coroutines.ToArray())
				if (c.MethodName == methodName)
					c.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (var c in Coroutines.ToArray())
				c.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			Invocations.Add(new Engine.Invocation(methodName, Time.time + time, -1f));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Invocations.Add(new Engine.Invocation(methodName, Time.time + time, repeatRate));
		}

		public void CancelInvoke()
		{
			Invocations.Clear();
		}

		public void CancelInvoke(string methodName)
		{
			Invocations.RemoveAll(i => i.MethodName == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Invocations.Exists(i => i.MethodName == methodName);
		}
	}
}
