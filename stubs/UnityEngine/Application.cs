// Stand-in for Unity's Application, RuntimePlatform, SystemLanguage and NetworkReachability.
// The host sets the platform, the data folder and the system language; levels load through the
// scene builders that the host registers with Engine.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
		English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic,
		Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
		Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// Fixed at false, unlike Unity, which reports true in the Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel { get { return false; } }
		/// <summary>The last address given to OpenURL; nothing is opened.</summary>
		public static string LastOpenedURL { get; private set; }
		/// <summary>True once the game asked to quit.</summary>
		public static bool QuitRequested { get; internal set; }

		private static string _persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");

		public static string persistentDataPath
		{
			get { return _persistentDataPath; }
			set
			{
				_persistentDataPath = value;
				PlayerPrefs.Reload();
			}
		}

		public static void LoadLevel(string name)
		{
			Engine.LoadScene(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.LoadScene(name);
			return new AsyncOperation();
		}

		public static void OpenURL(string url)
		{
			LastOpenedURL = url;
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			QuitRequested = true;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		private readonly int _frame = Time.frameCount;

		/// <summary>
		/// Done from the first frame after creation, whatever the level; Unity's operation reports
		/// progress while the level loads.
		/// </summary>
		public bool isDone { get { return Time.frameCount > _frame; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		internal override bool KeepWaiting { get { return !isDone; } }
	}
}
