using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The start and game scenes' root objects with their inspector values, as Unity's scene files
/// hold them. The host and the tests register these builders with the engine.
/// </summary>
public static class Scenes
{
	public const string Start = "Start";
	public const string Game = "Game";

	/// <summary>The stand-in server's address, ending with '/', that the VK API is pointed at.</summary>
	public static string ServerUrl = "http://127.0.0.1/";

	public static void Register()
	{
		Engine.RegisterScene(Start, BuildStart);
		Engine.RegisterScene(Game, BuildGame);
	}

	private static void BuildStart()
	{
		BuildCommon();
		// The map's islands are laid out under IslandsContainer and seen through the map camera,
		// one world unit a pixel.
		new GameObject("IslandsContainer");
		var mapCamera = Inactive("MapCamera");
		mapCamera.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
		mapCamera.AddComponent<MapCamera>();
		mapCamera.SetActive(true);
		// The objects kept across scenes (statistics, ads, the lives notification, the social
		// bridges) come with the first load only.
		if (Object.FindObjectOfType<VkManager>() == null)
		{
			var services = Inactive("Services");
			services.AddComponent<Statistic>().AndroidFlurryKey = "flurry-key";
			var ads = services.AddComponent<AdColonyManager>();
			typeof(AdColonyManager).GetField("_androidAppId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ads, "app");
			typeof(AdColonyManager).GetField("_androidZoneId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ads, "zone");
			services.AddComponent<GameNotificationsManager>();
			services.AddComponent<VkManager>().ApiUrl = ServerUrl + "method/";
			var vk = services.AddComponent<VKBridge>();
			vk.AppId = "5001";
			vk.Requirements = new[] { "friends", "wall" };
			services.AddComponent<OKBridge>().AppId = "6001";
			services.AddComponent<FBBridge>().Requirements = new[] { "user_friends" };
			services.SetActive(true);
		}
		AddStarter();
	}

	private static void BuildGame()
	{
		BuildCommon();
		BuildBoard();
		// The level's background, one image a chapter of the map.
		var background = Inactive("Background");
		background.AddComponent<SpriteRenderer>();
		background.AddComponent<BackgroundLoader>().BackgroundsForChapters = Names("Backgrounds");
		background.SetActive(true);
		// The level's pause when the app goes to the background.
		new GameObject("PauseOnSuspend").AddComponent<PauseOnSuspend>();
		AddStarter();
	}

	/// <summary>
	/// The board's cameras, its view (reading AppModel.LevelModel, set before the scene loads), the
	/// music and the effects' pool.
	/// </summary>
	public static CandyFieldView BuildBoard()
	{
		var camera = Inactive("GameCamera");
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.AddComponent<Camera>().orthographicSize = 8f;
		camera.AddComponent<GameCamera>();
		camera.AddComponent<tk2dCamera>();
		camera.AddComponent<CameraResolutionScaler>();
		camera.SetActive(true);

		var boosters = new GameObject("BoostersCamera");
		boosters.AddComponent<Camera>();
		boosters.AddComponent<BoostersCamera>();

		var field = Inactive("CandyFieldView");
		var backs = field.AddComponent<FieldBackBuilder>();
		backs.CellPrefab = Prefab("CellBack");
		backs.CornerOuter = Prefab("CornerOuter");
		backs.CornerOuter2 = Prefab("CornerOuter2");
		backs.ConerInner = Prefab("ConerInner");
		backs.VerticalLine = Prefab("VerticalLine");
		backs.HorisontalLine = Prefab("HorisontalLine");
		backs.DepthMask = Prefab("DepthMask");
		var view = field.AddComponent<CandyFieldView>();
		field.SetActive(true);

		var music = Inactive("Music");
		music.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Music/game");
		music.AddComponent<GameBackgroundMelodyPlayer>();
		music.SetActive(true);

		var pool = Inactive("ObjectsPoolInitializer");
		pool.AddComponent<ObjectsPoolInitializer>().Paths = Names("Prefabs/Effects");
		pool.SetActive(true);
		return view;
	}

	private static GameObject Prefab(string name)
	{
		return (GameObject) Resources.Load("Prefabs/Field/" + name, typeof(GameObject));
	}

	/// <summary>The Resources paths of the files in a Resources folder, without extension.</summary>
	private static string[] Names(string folder)
	{
		return Directory.GetFiles(Path.Combine(Resources.Root, folder)).Select(f => folder + "/" + Path.GetFileNameWithoutExtension(f)).OrderBy(p => p).ToArray();
	}

	private static void BuildCommon()
	{
		var uiRoot = new GameObject("UI Root");
		var uiCamera = Inactive("Camera");
		uiCamera.transform.parent = uiRoot.transform;
		uiCamera.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
		uiCamera.AddComponent<UICamera>();
		uiCamera.SetActive(true);

		var manager = Inactive("WindowManager");
		manager.AddComponent<WindowManager>().MenuParent = uiRoot;
		manager.SetActive(true);

		// The GUI's and the game's sounds, every clip under Resources/Sounds.
		var audio = Inactive("AudioManager");
		audio.AddComponent<AudioManager>().Clips = Array.ConvertAll(Names("Sounds"), Resources.Load<AudioClip>);
		audio.SetActive(true);
	}

	/// <summary>GUIStarter opens the scene's first window.</summary>
	private static void AddStarter()
	{
		var go = Inactive("GUIStarter");
		var starter = go.AddComponent<GUIStarter>();
		starter.StartScene = Start;
		starter.GameScene = Game;
		starter.StartWindow = "WindowMain";
		starter.SecondWindow = "WindowMap";
		starter.GameWindow = "WindowGame";
		go.SetActive(true);
	}

	/// <summary>
	/// An object that comes alive only when SetActive(true), after its inspector values are set.
	/// </summary>
	private static GameObject Inactive(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}
}
