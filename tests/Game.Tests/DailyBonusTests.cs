using UnityEngine;
using Xunit;

/// <summary>
/// The day's bonus: the game server's mail brings it to a player signed in from the main menu, and
/// the next start shows it over the map, whose mail button then works.
/// </summary>
public class DailyBonusTests : SocialTest
{
	[Fact]
	public void ASignInBringsTheDaysBonusOnceAndTheNextStartGivesIt()
	{
		StartProgram();
		SignInFromTheMenu("VK");
		Assert.True(SocialNetwork.Get.IsLoggedIn);
		Assert.False(WindowManager.Instance.IsWidgedShowed<PopupPreloader>());
		Assert.Equal(0, GameDbController.Instance.CountInInventory("booster7"));

		Application.LoadLevel(Scenes.Start);
		Program.RunUntilIdle();
		Assert.True(WindowManager.Instance.IsWidgedShowed<PopupAward>());
		Assert.Equal(1, GameDbController.Instance.CountInInventory("booster7"));
		Assert.Equal(1, Server.GetPlayer("vk", "1").BonusDay);
		Assert.True(Program.Click("Ok") && Program.Click("Mail"));
		Program.RunUntilIdle();
		Assert.True(WindowManager.Instance.IsWidgedShowed<PopupMail>());

		Synced(SyncGameService.Instance.Synchronize);
		Assert.False(GameDbController.Instance.HasStrings());
	}
}
