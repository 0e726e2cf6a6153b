using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The engine host's part: starts the game as Unity would, then reads typed commands, runs frames
/// until the screen is idle and prints the screen. It holds no game logic.
/// </summary>
public static class Program
{
	/// <summary>At most this many frames (20 s) are run waiting for the screen to settle.</summary>
	private const int MaxIdleFrames = 600;

	/// <summary>The board's view while the game scene is loaded, else null.</summary>
	private static CandyFieldView Board
	{
		get { return Object.FindObjectOfType<CandyFieldView>(); }
	}

	/// <summary>The screen point of the board's cell, as the game camera shows it.</summary>
	public static Vector2 CellToScreen(int x, int y)
	{
		var view = Board;
		return Object.FindObjectOfType<GameCamera>().camera.WorldToScreenPoint(view.transform.TransformPoint(new Index2D(x, y).IndexToWorld(view.FieldDimensions)));
	}

	public static int Main(string[] args)
	{
		Application.platform = RuntimePlatform.Android;
		Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "match3-game");
		Directory.CreateDirectory(Application.persistentDataPath);
		// The device's language, from the machine's locale ("ru_RU.UTF-8" gives Russian); English
		// when it is unset or unknown.
		var locale = (new[] { "LC_ALL", "LANG" }.Select(Environment.GetEnvironmentVariable).FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? "").Split('_', '.')[0];
		SystemLanguage language;
		Application.systemLanguage = locale.Length == 2 && Enum.TryParse(new CultureInfo(locale).EnglishName, out language) ? language : SystemLanguage.English;
		// The game's server and the VK API: the stand-in server on this machine.
		var server = new StandInServer();
		RemoteSettings.ServerHost = Scenes.ServerUrl = server.Url;
		StartGame();
		Console.Write(Screen());
		string line;
		while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			if (line.Trim() == "quit")
				break;
			try
			{
				Console.Write(Run(line));
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + e);
			}
		}
		GameDbController.Instance.CloseAll();
		server.Dispose();
		return 0;
	}

	/// <summary>Fills the store's catalogue, registers the scenes and loads the start scene, as the
	/// device and the engine do at launch.</summary>
	public static void StartGame()
	{
		// The products the game sells through the store: the coin packs of Xml/MoneyMobile.xml and
		// the starter offer's two variants.
		Store.Prices["com.almero.candy.coins_1"] = "0.99 USD";
		Store.Prices["com.almero.candy.coins_2"] = "1.99 USD";
		Store.Prices["com.almero.candy.coins_3"] = "4.99 USD";
		Store.Prices["com.almero.candy.coins_4"] = "9.99 USD";
		Store.Prices["com.almero.candy.offer_1a"] = "2.99 USD";
		Store.Prices["com.almero.candy.offer_1b"] = "3.99 USD";
		Scenes.Register();
		Application.LoadLevel(Scenes.Start);
		RunUntilIdle();
	}

	/// <summary>Runs one command, then frames until idle; gives the screen, or what went wrong.</summary>
	public static string Run(string line)
	{
		var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		var arg = words.Skip(1).ToArray();
		switch (words[0])
		{
			case "click":
				if (arg.Length != 1 || !Click(arg[0]))
					return "No active button " + string.Join(" ", arg) + "\n";
				break;
			case "swipe":
			case "tap":
				if (Board == null)
					return "No board on the screen\n";
				Touch(words[0] == "tap" ? null : arg.Length > 2 ? arg[2] : "", int.Parse(arg[0]), int.Parse(arg[1]));
				break;
			case "back":
				Input.InjectKey(KeyCode.Escape);
				break;
			case "pause":
			case "resume":
				Engine.SendToAll("OnApplicationPause", words[0] == "pause");
				break;
			case "wait":
				Engine.Wait(float.Parse(arg[0], CultureInfo.InvariantCulture));
				break;
			case "screen":
				return Screen();
			default:
				return "Commands: click NAME, swipe X Y up|down|left|right, tap X Y, back, pause, resume, wait SECONDS, screen, quit\n";
		}
		RunUntilIdle();
		return Application.QuitRequested ? "The game quit\n" : Screen();
	}

	/// <summary>Clicks the active button of that name on top: NGUI sends OnClick to its object.</summary>
	public static bool Click(string name)
	{
		var button = Buttons(Widgets().Reverse().Concat(Others())).FirstOrDefault(b => b.name == name && b.isEnabled);
		if (button == null)
			return false;
		button.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	private static void Touch(string direction, int x, int y)
	{
		var from = CellToScreen(x, y);
		var to = direction == null ? from : CellToScreen(
			x + (direction == "right" ? 1 : direction == "left" ? -1 : 0),
			y + (direction == "up" ? -1 : direction == "down" ? 1 : 0));
		Input.InjectTouch(0, from, TouchPhase.Began);
		Engine.Step();
		if (direction != null)
		{
			Input.InjectTouch(0, from + (to - from) * 0.6f, TouchPhase.Moved);
			Engine.Step();
		}
		Input.InjectTouch(0, to, TouchPhase.Ended);
		Engine.Step();
	}

	/// <summary>Runs frames until no tween but a looping one (the board's hint) or spring has moved
	/// for two frames (a widget's animation ends a frame after its tweens), the board rests, no
	/// request waits for the server or in TaskManager's queue and no preloader waits for the
	/// synchronisation.</summary>
	public static void RunUntilIdle()
	{
		var tasks = typeof(TaskManager).GetField("_tasks", BindingFlags.NonPublic | BindingFlags.Instance);
		for (int frame = 0, idle = 0; frame < MaxIdleFrames && idle < 2; frame++)
		{
			Engine.Step();
			var taskManager = Object.FindObjectOfType<TaskManager>();
			bool busy = (taskManager != null && ((ICollection)tasks.GetValue(taskManager)).Count > 0) ||
				Object.FindObjectsOfType<UITweener>().Any(t => t.enabled && t.style == UITweener.Style.Once) ||
				Object.FindObjectsOfType<SpringPanel>().Any(s => s.enabled) || (Board != null && Board.HasActiveWork) ||
				(WindowManager.Instance != null && WindowManager.Instance.IsWidgedShowed<PopupPreloader>());
			if (WWW.Pending > 0)
			{
				busy = true;
				System.Threading.Thread.Sleep(2);
			}
			idle = busy ? 0 : idle + 1;
		}
	}

	/// <summary>The widgets shown (under the UI root), each with its buttons and labels; then other
	/// objects with buttons (the map) and the board.</summary>
	public static string Screen()
	{
		var text = new StringBuilder();
		foreach (var widget in Widgets().Concat(Others()).Where(go => go.GetComponentInChildren<UIWidget>() != null || Buttons(new[] { go }).Any()))
		{
			text.Append("== ").Append(widget.name).Append('\n');
			var buttons = Buttons(new[] { widget }).ToArray();
			if (buttons.Length > 0)
				text.Append("  ").Append(string.Join(" ", buttons.Select(Describe))).Append('\n');
			// Labels of one name (a list's rows) share a line.
			foreach (var labels in widget.GetComponentsInChildren<UILabel>().Where(l => l.text != "" && !buttons.Any(b => l.transform.IsChildOf(b.transform))).GroupBy(l => l.name))
				text.Append("  ").Append(labels.Key).Append(": ").Append(string.Join(" | ", labels.Select(l => l.text.Replace("\n", " ")))).Append('\n');
		}
		var board = Board;
		if (board != null)
		{
			// A candy by its colour's initial (lower case for a special one), * another item,
			// _ an empty cell, blank where there is no cell; row 0 on top.
			text.Append("== Board\n     ").Append(string.Join(" ", Enumerable.Range(0, board.CandyViews.Width))).Append('\n');
			for (int y = 0; y < board.CandyViews.Height; y++)
			{
				text.Append("  ").Append(y.ToString().PadLeft(2)).Append(' ');
				for (int x = 0; x < board.CandyViews.Width; x++)
				{
					var candy = board.CandyViews.GetItem(x, y);
					var colored = candy as BaseColoredCandyView;
					var cell = colored != null ? colored.Color.ToString().Substring(0, 1) : candy != null ? "*" : board.CellIsFree(x, y) ? "_" : " ";
					text.Append(' ').Append(colored != null && !(candy is OrdynaryCandyView) ? cell.ToLower() : cell);
				}
				text.Append('\n');
			}
		}
		return text.ToString();
	}

	private static string Describe(UIButton button)
	{
		// Every text on the button, as a coin pack's amount, bonus and price.
		var label = string.Join(" ", button.GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => t != "" && t != button.name));
		var toggle = button.GetComponent<UIToggle>();
		return "[" + button.name + (label != "" ? " \"" + label.Replace("\n", " ") + "\"" : "") +
			(toggle != null ? (toggle.value ? " checked" : " unchecked") : "") + (button.isEnabled ? "" : " off") + "]";
	}

	private static IEnumerable<UIButton> Buttons(IEnumerable<GameObject> roots)
	{
		return roots.SelectMany(go => go.GetComponentsInChildren<UIButton>());
	}

	/// <summary>The widgets shown, the one on top last: the active objects under the UI root, in the
	/// order WindowManager showed them (a widget's object is named by its class).</summary>
	private static IEnumerable<GameObject> Widgets()
	{
		var manager = WindowManager.Instance;
		if (manager == null || manager.MenuParent == null)
			return new GameObject[0];
		var shown = ((IEnumerable<BaseWidget>)typeof(WindowManager).GetField("_shown", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager)).Select(w => w.ToString()).ToList();
		return manager.MenuParent.transform.Cast<Transform>().Select(t => t.gameObject).Where(go => go.activeInHierarchy).OrderBy(go => shown.LastIndexOf(go.name)).ToArray();
	}

	/// <summary>The active root objects outside the UI, such as the map's islands.</summary>
	private static IEnumerable<GameObject> Others()
	{
		var manager = WindowManager.Instance;
		return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && (manager == null || t.gameObject != manager.MenuParent))
			.Select(t => t.gameObject).ToArray();
	}
}
