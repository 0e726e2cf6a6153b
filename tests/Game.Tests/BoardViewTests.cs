/*
 * Checks the board's views against the level model in a built game scene. Each test builds the
 * scene and drives it by publishing events on EventsBus. It then steps the engine until the view
 * has no active work and compares views with the model through AssertViewsWhereTheModelSays. Moves
 * come from the field's FindPossibleMoves, so no test depends on a level's layout. The last test
 * instead builds a boosters camera and a music player by hand.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardViewTests : BoardViewTest
{
	[Fact]
	public void TheGameSceneBuildsTheBoardsViewsAndFreesThemToThePool()
	{
		BuildScene();
		AssertViewsWhereTheModelSays();
		var cells = 0;
		Level.Field.ForEachIndex(index =>
		{
			var cell = Level.Field.Cells.GetItem(index);
			// A position counts as free in the view exactly when the model has a cell there that
			// is not a BlockedCell, so null cells must read as not free.
			Assert.Equal(cell != null && !(cell is BlockedCell), View.CellIsFree(index.x, index.y));
			cells += View.CellIsFree(index.x, index.y) ? 1 : 0;
		});
		Assert.True(cells > 0);
		Assert.NotEmpty(View.GetComponentsInChildren<tk2dSprite>());

		// This view is kept so the same object can be checked after FreeField: its grid slot must
		// read null, and it must be inactive under the pool's transform.
		var candy = View.CandyViews.GetItem(Level.Field.FindPossibleMoves()[0].Key);
		CandyFieldView.FreeField();
		Assert.Null(View.CandyViews.GetItem(Level.Field.FindPossibleMoves()[0].Key));
		Assert.False(candy.gameObject.activeSelf);
		Assert.Equal(ObjectsPool.Instance.transform, candy.transform.parent);
	}

	[Fact]
	public void AMoveIsAnimatedToRestWithTheViewsWhereTheModelSays()
	{
		BuildScene();
		var move = Level.Field.FindPossibleMoves()[0];
		var moved = View.CandyViews.GetItem(move.Key);
		var moves = Level.MovesLeft;
		EventsBus.Publish(new MoveActionEvent(move.Key, Direction(move.Key, move.Value)));
		Assert.Equal(moves - 1, Level.MovesLeft);
		// Two frames in, the swap is mid-flight, so the moved view stands at neither its start
		// cell nor its target cell.
		Engine.Step(2);
		Assert.True(View.HasActiveWork);
		Assert.NotEqual(move.Key.IndexToWorld(View.FieldDimensions), moved.transform.localPosition);
		Assert.NotEqual(move.Value.IndexToWorld(View.FieldDimensions), moved.transform.localPosition);
		Settle();
		AssertViewsWhereTheModelSays();
		Assert.Empty(Level.Field.FindMatches());
	}

	[Fact]
	public void TheModelsHintPulsesItsCandiesUntilHidden()
	{
		BuildScene();
		// Take(0) gives an empty list so the loop starts. Up to 300 frames are then stepped until
		// some view is scaled above 1.01.
		var pulsing = View.GetComponentsInChildren<BaseCandyView>().Take(0).ToList();
		for (var i = 0; i < 300 && pulsing.Count == 0; i++)
		{
			Engine.Step();
			pulsing = View.GetComponentsInChildren<BaseCandyView>().Where(view => view.transform.localScale.x > 1.01f).ToList();
		}
		Assert.True(Time.time > FieldSettings.CheckCombinationsTimeout);
		// Half of HintScaleTime later, exactly two views must be enlarged. After HideHintEvent,
		// one full scale time plus a margin must bring them back to unit scale.
		Engine.Wait(FieldSettings.HintScaleTime * 0.5f);
		pulsing = View.GetComponentsInChildren<BaseCandyView>().Where(view => view.transform.localScale.x > 1.01f).ToList();
		Assert.Equal(2, pulsing.Count);
		EventsBus.Publish(new HideHintEvent());
		Engine.Wait(FieldSettings.HintScaleTime + 0.1f);
		Assert.All(pulsing, view => Assert.Equal(Vector3.one, view.transform.localScale));
	}

	[Fact]
	public void MovesThroughPortalsPastBlockedCellsAndWithFruitRestWithTheViewsWhereTheModelSays()
	{
		BuildScene(35);
		for (var i = 0; i < 6; i++)
		{
			// Each move is looked up afresh because the previous one changed the board.
			var move = Level.Field.FindPossibleMoves()[0];
			EventsBus.Publish(new MoveActionEvent(move.Key, Direction(move.Key, move.Value)));
			Settle();
			AssertViewsWhereTheModelSays();
		}
	}

	[Fact]
	public void TimeGainedShowsOnTheViewsClock()
	{
		BuildScene(27);
		var applied = false;
		EventsBus.Publish(new ApplyBoosterEvent(Boosters.Time, result => applied = result, null, false));
		Assert.True(applied);
		Settle();
		Assert.Equal(AppModel.LevelModel.ControllerTimeLeft, AppModel.LevelModel.ViewTimeLeft, 3);
	}

	[Fact]
	public void TheBoostersCameraShowsWhileNeededAndTheMusicFollowsTheSetting()
	{
		var boosters = new GameObject("BoostersCamera");
		boosters.AddComponent<Camera>();
		boosters.AddComponent<BoostersCamera>();
		Assert.False(boosters.activeSelf);
		// Two increases and one decrease leave the camera shown, and only the second decrease
		// hides it.
		BoostersCamera.IncreaseRenderTarget();
		BoostersCamera.IncreaseRenderTarget();
		BoostersCamera.DecreaseRenderTarget();
		Assert.True(boosters.activeSelf);
		BoostersCamera.DecreaseRenderTarget();
		Assert.False(boosters.activeSelf);

		var music = new GameObject("Music").AddComponent<AudioSource>();
		music.clip = new AudioClip();
		music.gameObject.AddComponent<GameBackgroundMelodyPlayer>();
		Engine.Step();
		Assert.True(music.isPlaying);
		GameplaySettings.IsMusicOn = false;
		Assert.True(music.mute);
		GameplaySettings.IsMusicOn = true;
		Assert.False(music.mute);
	}
}
