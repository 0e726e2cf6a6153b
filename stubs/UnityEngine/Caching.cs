// Stand-in for Unity's Caching: the downloaded asset bundle cache, a folder under
// Application.persistentDataPath.
using System.IO;

namespace UnityEngine
{
	public static class Caching
	{
		public static string Folder
		{
			get { return Path.Combine(Application.persistentDataPath, "UnityCache"); }
		}

		public static bool CleanCache()
		{
			if (Directory.Exists(Folder))
				Directory.Delete(Folder, true);
			return true;
		}
	}
}
