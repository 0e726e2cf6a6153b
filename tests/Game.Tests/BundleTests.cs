/*
 * Drives bundle downloading and loading against a LocalServer. Download builds a
 * DownloadBundleTask for a 10000-byte file and its MD5, hands it to DownloadBundlesService and
 * steps until the progress callback reports. It then checks the saved file and the reported count.
 * Faults go through the server's Fault hook, which clears itself so that only the first answer is
 * altered. The server's Requests log shows how many requests were made and from which byte.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using UnityEngine;
using Xunit;

public class BundleTests : GameTest, IDisposable
{
	private readonly LocalServer _server = new LocalServer();
	/// <summary>
	/// The byte cast wraps i * 7, which gives varied content, so a reversed or cut answer cannot
	/// match the MD5.
	/// </summary>
	private readonly byte[] _file = Enumerable.Range(0, 10000).Select(i => (byte)(i * 7)).ToArray();
	/// <summary>
	/// _reported starts at -1 so that a report of any length, even 0, can be told apart from no
	/// report at all.
	/// </summary>
	private int _reported = -1, _reportThread;

	public BundleTests()
	{
		_server.Files["/b1.unity3d"] = _file;
	}

	public new void Dispose()
	{
		_server.Dispose();
		base.Dispose();
	}

	private void Download(bool saveProgress = false, int from = 0)
	{
		_reported = -1;
		// The hex string from BitConverter, with its dashes removed, is the hash form the task is
		// given.
		string md5 = BitConverter.ToString(MD5.HashData(_file)).Replace("-", "");
		var task = new DownloadBundleTask(new BundleInfo("b1", _server.Url + "b1.unity3d", 1, null, _file.Length),
			DataPath + "/Bundles", v => { _reported = v; _reportThread = Environment.CurrentManagedThreadId; }, v => { }, md5, from);
		// With saveProgress, an abort writes the bytes reached back into the task, so its retry
		// can resume from there.
		if (saveProgress)
			task.SaveProgressOnAbort = v => task.CurrentBytesDownloaded = v;
		DownloadBundlesService.Instance.DownloadAssetBundle(task);
		LocalServer.StepUntil(() => _reported >= 0);
		Assert.Equal(_file, File.ReadAllBytes(DataPath + "/Bundles/b1.unity3d"));
		Assert.Equal(_file.Length, _reported);
	}

	[Fact]
	public void DownloadsBundleChecksItsMd5AndReportsOnTheMainThread()
	{
		Download();
		Assert.Equal(Environment.CurrentManagedThreadId, _reportThread);
		Assert.False(DownloadBundlesService.Instance.HasWork);
		Assert.Equal("/b1.unity3d bytes=0- ", _server.Requests.Single());

		// With no length given, as in a chunked answer, the file is read to its end.
		_server.Chunked = true;
		Download();
	}

	[Fact]
	public void DownloadsAgainWhenMd5Fails()
	{
		_server.Fault = data =>
		{
			_server.Fault = null;
			return data.Reverse().ToArray();
		};
		Download();
		Assert.Equal(2, _server.Requests.Count);
	}

	[Fact]
	public void ResumesACutOffDownloadFromTheSavedByte()
	{
		_server.Fault = data =>
		{
			_server.Fault = null;
			return data.Take(6000).ToArray();
		};
		Download(true);
		Assert.Equal("/b1.unity3d bytes=6000- ", _server.Requests[1]);

		// A partial file longer than the byte to resume from is cut back to it.
		File.WriteAllBytes(DataPath + "/Bundles/b1.unity3d", _file.Take(6000).Concat(new byte[3000]).ToArray());
		// This resumes at 6000 with a 9000-byte partial file. The request must start at 6000, and
		// the finished file must equal the original, so the 3000 extra bytes cannot stay.
		Download(false, 6000);
		Assert.Equal("/b1.unity3d bytes=6000- ", _server.Requests[2]);
	}

	/// <summary>
	/// Disposing the archive before ToArray writes the zip's central directory. The single entry is
	/// empty.
	/// </summary>
	private static byte[] Pack()
	{
		var zip = new MemoryStream();
		using (var archive = new ZipArchive(zip, ZipArchiveMode.Create))
			archive.CreateEntry("Level1");
		return zip.ToArray();
	}

	private bool LoadPack(bool unloadOnSceneChange = true)
	{
		bool loaded = false;
		AssetBundlesManager.Instance.LoadBundle("pack", 1, _server.Url + "pack", unloadOnSceneChange, () => loaded = true);
		LocalServer.StepUntil(() => loaded);
		return AssetBundlesManager.Instance.GetAssetBundle("pack") != null;
	}

	[Fact]
	public void LoadsBundlesThroughTheCacheAndUnloadsThem()
	{
		_server.Files["/pack"] = Pack();
		var manager = AssetBundlesManager.Instance;
		Assert.True(LoadPack());
		// The same bundle, registered under a second name with false, outlives UnloadAllBundles.
		// The pack loaded with true does not, and reloading it comes from the cache with no new
		// request.
		manager.RegisterAssetBundle("pinned", manager.GetAssetBundle("pack"), false);
		manager.UnloadAllBundles();
		Assert.False(manager.AssetBundleIsLoaded("pack"));
		Assert.True(manager.AssetBundleIsLoaded("pinned"));
		Assert.True(LoadPack(false));
		Assert.Single(_server.Requests);
		manager.UnloadAllBundles();
		Assert.True(manager.AssetBundleIsLoaded("pack"));
		manager.UnloadBundle("pack");
		Caching.CleanCache();
		Assert.True(LoadPack());
		Assert.Equal(2, _server.Requests.Count);
	}

	[Fact]
	public void RetriesAFailedBundleDownload()
	{
		_server.Files["/pack"] = Pack();
		_server.Fault = data =>
		{
			_server.Fault = null;
			return null;
		};
		Assert.True(LoadPack());
		Assert.Equal(2, _server.Requests.Count);

		// A bundle that is not there is asked for twice, then its callback runs with no bundle.
		bool done = false;
		AssetBundlesManager.Instance.LoadBundle("gone", 1, _server.Url + "gone", true, () => done = true);
		LocalServer.StepUntil(() => done);
		Assert.Null(AssetBundlesManager.Instance.GetAssetBundle("gone"));
		// A null answer fails one request. The missing bundle's two requests plus the earlier two
		// make four.
		Assert.Equal(4, _server.Requests.Count);
	}
}
