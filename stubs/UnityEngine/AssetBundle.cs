// Stand-in for Unity's AssetBundle. Unity's bundle format is not here: a bundle file is the
// stand-in's own plainest one, a zip archive with one entry per named asset.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		/// <summary>Opens a bundle from a file's bytes; null when they hold no bundle.</summary>
		internal static AssetBundle FromBytes(byte[] bytes)
		{
			try
			{
				using (new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
					return new AssetBundle();
			}
			catch (InvalidDataException)
			{
				return null;
			}
		}

		/// <summary>Unloads the bundle; it then compares equal to null, as in Unity.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			IsDestroyed = true;
		}
	}
}
