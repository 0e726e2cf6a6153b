// Stand-in for Unity's Instantiate: a deep copy of an object tree and of its components'
// serialized fields (public or [SerializeField]), with references inside the tree pointing at
// the copies. Also sets such fields by name from text, for the prefab format (PrefabLoader).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		private static readonly Type[] EngineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(GameObject) };

		internal static GameObject Clone(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			var root = Build(original, map);
			if (parent != null)
				root.transform.SetParent(parent, false);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			Restore(original, map);
			var copy = (GameObject)map[original];
			copy.name = original.name + "(Clone)";
			if (copy.activeInHierarchy)
				Engine.Activate(copy);
			return copy;
		}

		private static GameObject Build(GameObject original, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name, false);
			copy.SetActiveSilently(false);
			copy.tag = original.tag;
			copy.layer = original.layer;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (var c in original.ComponentList.Where(c => !(c is Transform) && !c.IsDestroyed))
			{
				var clone = (Component)Activator.CreateInstance(c.GetType(), true);
				var behaviour = c as Behaviour;
				if (behaviour != null && !behaviour.enabled)
					((Behaviour)clone).SilentlyDisable();
				copy.AttachClone(clone);
				map[c] = clone;
			}
			foreach (var child in original.transform.Children.Where(t => !t.IsDestroyed))
				Build(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		private static void Restore(GameObject original, Dictionary<Object, Object> map)
		{
			((GameObject)map[original]).SetActiveSilently(original.activeSelf);
			foreach (var child in original.transform.Children.Where(t => !t.IsDestroyed))
				Restore(child.gameObject, map);
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && !EngineBases.Contains(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						yield return f;
		}

		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			foreach (var f in SerializedFields(from.GetType()))
				f.SetValue(to, Map(f.GetValue(from), map));
		}

		private static object Map(object value, Dictionary<Object, Object> map)
		{
			var obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			var array = value as Array;
			if (array != null)
			{
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Map(array.GetValue(i), map), i);
				return copy;
			}
			var list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list)
					copy.Add(Map(item, map));
				return copy;
			}
			// Any other value is assigned as it is, so a [Serializable] plain class or a
			// Dictionary in a serialized field ends up shared by the original and the copy.
			// Unity's Instantiate instead gives the copy its own instances of serializable
			// classes. It also leaves fields of types it cannot serialize, such as Dictionary, as
			// the copy's own field initializers set them.
			return value;
		}

		/// <summary>Sets a serialized field or a writable property by name from its text form.</summary>
		internal static void SetMember(object target, string name, string text, Func<string, Type, object> reference)
		{
			var field = SerializedFields(target.GetType()).FirstOrDefault(f => f.Name == name);
			if (field != null)
			{
				field.SetValue(target, Parse(text, field.FieldType, reference));
				return;
			}
			var property = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			if (property == null || !property.CanWrite)
				throw new ArgumentException("No field or property " + name + " on " + target.GetType().Name);
			property.SetValue(target, Parse(text, property.PropertyType, reference));
		}

		private static object Parse(string text, Type type, Func<string, Type, object> reference)
		{
			var inv = CultureInfo.InvariantCulture;
			if (type == typeof(string))
				return text;
			if (type.IsEnum)
				return Enum.Parse(type, text);
			if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
			{
				var v = text.Split(',').Select(p => float.Parse(p, inv)).ToArray();
				if (type == typeof(Vector2))
					return new Vector2(v[0], v[1]);
				if (type == typeof(Color))
					return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
				return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
			}
			if (typeof(Object).IsAssignableFrom(type))
				return reference(text, type);
			if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
			{
				var items = text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => reference(p.Trim(), type.GetElementType())).ToArray();
				var array = Array.CreateInstance(type.GetElementType(), items.Length);
				Array.Copy(items, array, items.Length);
				return array;
			}
			return Convert.ChangeType(text, type, inv);
		}
	}
}
