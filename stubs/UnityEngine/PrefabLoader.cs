// The stand-in's prefab format (no Unity counterpart: Unity's asset pipeline is not here). A
// prefab is an XML file: GameObject elements nest; any other element is a component named by its
// type, whose attributes set its serialized fields or writable properties by name (text, number,
// bool, enum, Vector3 as "x,y,z", or a path inside the prefab for an object or component
// reference). active="false" makes an object start inactive.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
	internal static class PrefabLoader
	{
		private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

		internal static GameObject Load(string file)
		{
			var element = XDocument.Load(file).Root;
			var pending = new List<KeyValuePair<Component, XAttribute>>();
			var root = Build(element, null, pending);
			foreach (var pair in pending)
				Cloner.SetMember(pair.Key, pair.Value.Name.LocalName, pair.Value.Value, (path, type) => Resolve(root, path, type));
			return root;
		}

		private static GameObject Build(XElement element, Transform parent, List<KeyValuePair<Component, XAttribute>> pending)
		{
			var go = new GameObject((string)element.Attribute("name") ?? "GameObject", true);
			if ((string)element.Attribute("active") == "false")
				go.SetActiveSilently(false);
			if (parent != null)
				go.transform.SetParent(parent, false);
			foreach (var child in element.Elements())
			{
				if (child.Name.LocalName == "GameObject")
				{
					Build(child, go.transform, pending);
					continue;
				}
				var type = FindType(child.Name.LocalName);
				var component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
				foreach (var attribute in child.Attributes())
				{
					if (attribute.Name.LocalName == "enabled")
						((Behaviour)component).SilentlyEnable(attribute.Value != "false");
					else
						pending.Add(new KeyValuePair<Component, XAttribute>(component, attribute));
				}
			}
			return go;
		}

		private static Object Resolve(GameObject root, string path, Type type)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			var t = path == "." ? root.transform : root.transform.Find(path);
			if (t == null)
				throw new ArgumentException("No object " + path + " in prefab " + root.name);
			return type == typeof(GameObject) ? (Object)t.gameObject : t.gameObject.GetComponent(type);
		}

		private static Type FindType(string name)
		{
			Type type;
			if (Types.TryGetValue(name, out type))
				return type;
			type = AppDomain.CurrentDomain.GetAssemblies()
				.SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
				.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
			if (type == null)
				throw new ArgumentException("No component type " + name);
			Types[name] = type;
			return type;
		}
	}
}
