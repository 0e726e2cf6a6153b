using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program on a fresh data folder and an empty world, and closes the
/// database at its end.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Engine.Reset();
		Application.systemLanguage = SystemLanguage.English;
		Application.persistentDataPath = DataPath;
	}

	/// <summary>
	/// Closes the database and reloads the stored preferences, as a new start of the program does.
	/// </summary>
	protected void Restart()
	{
		GameDbController.Instance.CloseAll();
		Application.persistentDataPath = DataPath;
	}

	/// <summary>
	/// Starts the program as host/ does, on its first visit of the start scene, with no price
	/// loaded from the store yet.
	/// </summary>
	protected static void StartProgram()
	{
		typeof(GUIStarter).GetField("_isSecond", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(MonetizationManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(InapsLoader).GetProperty("IsLoaded").SetValue(null, false);
		Program.StartGame();
	}

	public void Dispose()
	{
		GameDbController.Instance.CloseAll();
		Engine.Reset();
		Debug.isDebugBuild = false;
		Directory.Delete(DataPath, true);
	}
}
