// Stand-in for Unity's WWW: a real HTTP request through HttpClient (a GET, or a POST of a WWWForm)
// or a file:// read, run off the main thread; a coroutine may yield it until it is done.
// texture gives a downloaded picture. LoadFromCacheOrDownload keeps asset bundles in the Caching folder by URL and version.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IWaitable
	{
		private static readonly HttpClient Client = new HttpClient();
		private static int _pending;

		/// <summary>How many requests are still running; the host waits for them.</summary>
		public static int Pending { get { return _pending; } }

		private readonly string _cacheFile;
		private byte[] _bytes = new byte[0];
		private string _error;
		private volatile bool _isDone;
		private AssetBundle _assetBundle;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form, null)
		{
		}

		private WWW(string url, WWWForm form, string cacheFile)
		{
			this.url = url;
			_cacheFile = cacheFile;
			System.Threading.Interlocked.Increment(ref _pending);
			Task.Run(() => Load(form));
		}

		/// <summary>Loads an asset bundle from the cache when it holds this URL's version, else downloads and caches it.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url, null, Path.Combine(Caching.Folder, Uri.EscapeDataString(url) + "." + version));
		}

		public string url { get; private set; }

		public bool isDone { get { return _isDone; } }

		bool IWaitable.IsDone { get { return _isDone; } }

		public string error { get { return _isDone ? _error : null; } }

		public byte[] bytes { get { return _isDone ? _bytes : new byte[0]; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		/// <summary>A PNG's blank texture of its size (read from its header), or null for other data.</summary>
		public Texture2D texture
		{
			get
			{
				var b = bytes;
				if (b.Length < 24 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G')
					return null;
				return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (ReferenceEquals(_assetBundle, null) && _isDone && _error == null)
					_assetBundle = AssetBundle.FromBytes(_bytes);
				return _assetBundle;
			}
		}

		private async Task Load(WWWForm form)
		{
			try
			{
				if (_cacheFile != null && File.Exists(_cacheFile))
					_bytes = File.ReadAllBytes(_cacheFile);
				else if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				else
					await Download(form);
				if (_cacheFile != null && _error == null)
				{
					if (AssetBundle.FromBytes(_bytes) == null)
						throw new InvalidDataException("'" + url + "' is not a valid AssetBundle.");
					Directory.CreateDirectory(Caching.Folder);
					File.WriteAllBytes(_cacheFile, _bytes);
				}
			}
			catch (Exception e)
			{
				_error = e.Message;
			}
			_isDone = true;
			System.Threading.Interlocked.Decrement(ref _pending);
		}

		private async Task Download(WWWForm form)
		{
			var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (form != null)
			{
				request.Content = new ByteArrayContent(form.data);
				foreach (var header in form.headers)
					request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
			}
			using (var response = await Client.SendAsync(request))
			{
				_bytes = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode)
					_error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
		}
	}
}
