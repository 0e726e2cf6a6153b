// Stand-in for Unity's Transform: the parent/child hierarchy with local and world position,
// rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Transform _parent;
		internal readonly List<Transform> Children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == _parent)
				return;
			var pos = position;
			var rot = rotation;
			var scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (_parent != null)
				_parent.Children.Remove(this);
			_parent = newParent;
			if (_parent != null)
				_parent.Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				var parentScale = _parent != null ? _parent.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, parentScale.x), Div(scale.y, parentScale.y), Div(scale.z, parentScale.z));
			}
			bool nowActive = gameObject.activeInHierarchy;
			if (!wasActive && nowActive)
				Engine.Activate(gameObject);
			else if (wasActive && !nowActive)
				Engine.Deactivate(gameObject);
		}

		private static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Transform root
		{
			get
			{
				var t = this;
				while (t._parent != null)
					t = t._parent;
				return t;
			}
		}

		public int childCount { get { return Children.Count; } }

		public Transform GetChild(int index)
		{
			return Children[index];
		}

		/// <summary>
		/// A root always gives 0 here; Unity gives a root's index among the scene's root objects.
		/// </summary>
		public int GetSiblingIndex()
		{
			return _parent == null ? 0 : _parent.Children.IndexOf(this);
		}

		/// <summary>
		/// On a root this and SetAsFirstSibling do nothing here; Unity reorders the root among the
		/// scene's root objects.
		/// </summary>
		public void SetAsLastSibling()
		{
			if (_parent == null)
				return;
			_parent.Children.Remove(this);
			_parent.Children.Add(this);
		}

		public void SetAsFirstSibling()
		{
			if (_parent == null)
				return;
			_parent.Children.Remove(this);
			_parent.Children.Insert(0, this);
		}

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.Children.Find(c => c.name == part && !c.IsDestroyed);
				if (t == null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		public bool IsChildOf(Transform other)
		{
			for (var t = this; t != null; t = t._parent)
				if (t == other)
					return true;
			return false;
		}

		public void DetachChildren()
		{
			foreach (var child in Children.ToArray())
				child.SetParent(null);
		}

		public IEnumerator GetEnumerator()
		{
			return Children.ToArray().GetEnumerator();
		}

		public Vector3 lossyScale
		{
			get
			{
				var s = _parent != null ? _parent.lossyScale : Vector3.one;
				return Vector3.Scale(s, localScale);
			}
		}

		public Quaternion rotation
		{
			get { return _parent != null ? _parent.rotation * localRotation : localRotation; }
			set { localRotation = _parent != null ? Quaternion.Inverse(_parent.rotation) * value : value; }
		}

		public Vector3 position
		{
			get { return _parent != null ? _parent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = _parent != null ? _parent.InverseTransformPoint(value) : value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var local = Quaternion.Inverse(rotation) * (point - position);
			var s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		/// <summary>
		/// Unity moves the world position by TransformDirection(translation); this stub adds the
		/// rotated offset to localPosition without dividing by the parent's scale, so under a
		/// scaled parent the world move is scaled too.
		/// </summary>
		public void Translate(Vector3 translation)
		{
			localPosition += _parent != null ? Quaternion.Inverse(_parent.rotation) * (rotation * translation) : rotation * translation;
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z));
		}
	}
}
