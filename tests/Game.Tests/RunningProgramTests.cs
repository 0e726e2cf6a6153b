using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The program started as host/ starts it: the lives notification and the host's wait on a timed
/// level.
/// </summary>
public class RunningProgramTests : GameTest
{
	private static string Label(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	private static void OpenLevel(int level)
	{
		GameplaySettings.Level = level;
		LevelDataLoader.SetupLevelModel(level);
		Application.LoadLevel(Scenes.Game);
		Program.RunUntilIdle();
	}

	[Fact]
	public void PauseWithLivesShortSchedulesTheLivesNotificationAndResumeClearsIt()
	{
		StartProgram();
		Program.Run("pause");
		Assert.Empty(ELANManager.Scheduled);
		Program.Run("resume");
		PlayerLifes.Lifes = 3;
		Program.Run("pause");
		Assert.Equal("Lives restored", Assert.Single(ELANManager.Scheduled).title);
		Program.Run("resume");
		Assert.Empty(ELANManager.Scheduled);
		// Paused again before the lives are restored, the reminder comes back.
		Program.Run("pause");
		Assert.Single(ELANManager.Scheduled);
	}

	[Fact]
	public void OnATimedLevelAWaitWhileTheHintPulsesTakesItsTimeOffTheClock()
	{
		StartProgram();
		OpenLevel(28);
		Program.Run("wait 10");
		Assert.Contains(Object.FindObjectsOfType<UITweener>(), t => t.enabled && t.style == UITweener.Style.PingPong);
		var clock = int.Parse(Label("TargetValue"));
		Program.Run("wait 1");
		Assert.InRange(int.Parse(Label("TargetValue")), clock - 2, clock - 1);
	}
}
