using System;
using UnityEngine;

/// <summary>
/// The start and game scenes' root objects with their inspector values, as Unity's scene files
/// hold them. The host and the tests register these builders with the engine.
/// </summary>
public static class Scenes
{
	public const string Start = "Start";
	public const string Game = "Game";

	/// <summary>The GUI sounds that AudioManager plays, from Resources/Sounds.</summary>
	private static readonly string[] Sounds = { "window_open", "window_close", "button_click" };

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
		AddStarter();
	}

	private static void BuildGame()
	{
		BuildCommon();
		// The board's view and its cameras (CandyFieldView, GameCamera, BoostersCamera: issue 7)
		// come here.
		AddStarter();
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

		var audio = Inactive("AudioManager");
		audio.AddComponent<AudioManager>().Clips = Array.ConvertAll(Sounds, name => Resources.Load<AudioClip>("Sounds/" + name));
		audio.SetActive(true);
	}

	/// <summary>
	/// GUIStarter opens the scene's first window. It joins the build only with the classes of the
	/// other issues, so it is found by name.
	/// </summary>
	private static void AddStarter()
	{
		Type type = Type.GetType("GUIStarter, Game");
		if (type == null)
		{
			Debug.LogError("GUIStarter is not in the build yet: no window opens.");
			return;
		}
		var go = Inactive("GUIStarter");
		Component starter = go.AddComponent(type);
		type.GetField("StartScene").SetValue(starter, Start);
		type.GetField("GameScene").SetValue(starter, Game);
		type.GetField("StartWindow").SetValue(starter, "WindowMain");
		type.GetField("SecondWindow").SetValue(starter, "WindowMap");
		type.GetField("GameWindow").SetValue(starter, "WindowGame");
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
