// Stand-in for Unity's Resources and TextAsset: assets are files in the Resources folder beside
// the program, found by path without extension. .txt, .xml, .json and .bytes give a TextAsset,
// .prefab a GameObject template (PrefabLoader), art and sound placeholders blank assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly string _text;

		public TextAsset(string text)
		{
			_text = text;
		}

		public string text { get { return _text; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(_text); } }
	}

	public static class Resources
	{
		/// <summary>The Resources folder; beside the program unless the host or a test says otherwise.</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		private static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();
		private static readonly string[] TextExtensions = { ".txt", ".xml", ".json", ".bytes" };

		/// <summary>Asset makers for placeholder files by extension, added by the other stand-ins.</summary>
		public static readonly Dictionary<string, Func<string, Object>> Placeholders = new Dictionary<string, Func<string, Object>>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type type)
		{
			var file = FindFile(path, type);
			if (file == null)
				return null;
			Object asset;
			if (!Cache.TryGetValue(file, out asset))
			{
				asset = Read(file);
				if (asset == null)
					return null;
				asset.name = Path.GetFileNameWithoutExtension(file);
				Cache[file] = asset;
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		private static string FindFile(string path, Type type)
		{
			var full = Path.Combine(Root, path);
			var dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
				return null;
			var name = Path.GetFileName(full);
			return Directory.GetFiles(dir, name + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == name)
				.OrderBy(f => Extension(f) == ".prefab" == (type == typeof(GameObject)) ? 0 : 1).FirstOrDefault();
		}

		private static string Extension(string file)
		{
			return Path.GetExtension(file).ToLowerInvariant();
		}

		private static Object Read(string file)
		{
			var extension = Extension(file);
			if (TextExtensions.Contains(extension))
				return new TextAsset(File.ReadAllText(file));
			if (extension == ".prefab")
				return PrefabLoader.Load(file);
			Func<string, Object> maker;
			return Placeholders.TryGetValue(extension, out maker) ? maker(file) : null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}
}
