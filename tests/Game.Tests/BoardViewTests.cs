using System.Linq;
using UnityEngine;
using Xunit;
using Dir = briveRaUtils.InputUtils.TouchDirection;

/// <summary>
/// The game scene's board as the host builds it: the sounds, the game camera and the board's view
/// with its back builder, playing level 1.
/// </summary>
public class BoardViewTests : GameTest
{
	protected CandyFieldView View;

	public BoardViewTests()
	{
		UnityEngine.Random.seed = 7;
	}

	protected void BuildScene(int level = 1)
	{
		LevelDataLoader.SetupLevelModel(level);
		new GameObject("AudioManager").AddComponent<AudioManager>();
		var camera = new GameObject("GameCamera");
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.AddComponent<Camera>().orthographicSize = 8f;
		camera.AddComponent<GameCamera>();
		var field = new GameObject("CandyFieldView");
		var backs = field.AddComponent<FieldBackBuilder>();
		backs.CellPrefab = Prefab("CellBack");
		backs.CornerOuter = Prefab("CornerOuter");
		backs.CornerOuter2 = Prefab("CornerOuter2");
		backs.ConerInner = Prefab("ConerInner");
		backs.VerticalLine = Prefab("VerticalLine");
		backs.HorisontalLine = Prefab("HorisontalLine");
		backs.DepthMask = Prefab("DepthMask");
		View = field.AddComponent<CandyFieldView>();
		Settle();
	}

	private static GameObject Prefab(string name)
	{
		return (GameObject) Resources.Load("Prefabs/Field/" + name, typeof(GameObject));
	}

	protected LevelController Level
	{
		get { return Object.FindObjectOfType<LevelController>(); }
	}

	protected void Settle()
	{
		for (var i = 0; i < 3000 && (i < 2 || View.HasActiveWork); i++)
			Engine.Step();
		Assert.False(View.HasActiveWork);
	}

	/// <summary>
	/// Each candy of the model has a view of its kind standing at its cell, and nothing else does.
	/// </summary>
	protected void AssertViewsWhereTheModelSays()
	{
		Level.Field.ForEachIndex(index =>
		{
			var candy = Level.Field.Candies.GetItem(index);
			var view = View.CandyViews.GetItem(index);
			Assert.Equal(candy == null, view == null);
			if (view == null)
				return;
			Assert.True(view.gameObject.activeInHierarchy);
			Assert.Equal(View.transform, view.transform.parent);
			Assert.Equal(index.IndexToWorld(View.FieldDimensions), view.transform.localPosition);
			var colored = candy as BaseColoredCandy;
			if (colored != null)
				Assert.Equal(colored.Color, ((BaseColoredCandyView) view).Color);
		});
	}

	protected static Dir Direction(Index2D from, Index2D to)
	{
		return to.x > from.x ? Dir.Right : to.x < from.x ? Dir.Left : to.y > from.y ? Dir.Bottom : Dir.Top;
	}

	[Fact]
	public void TheGameSceneBuildsTheBoardsViewsAndFreesThemToThePool()
	{
		BuildScene();
		AssertViewsWhereTheModelSays();
		var cells = 0;
		Level.Field.ForEachIndex(index =>
		{
			var cell = Level.Field.Cells.GetItem(index);
			Assert.Equal(cell != null && !(cell is BlockedCell), View.CellIsFree(index.x, index.y));
			cells += View.CellIsFree(index.x, index.y) ? 1 : 0;
		});
		Assert.True(cells > 0);
		Assert.NotEmpty(View.GetComponentsInChildren<tk2dSprite>());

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
		var pulsing = View.GetComponentsInChildren<BaseCandyView>().Take(0).ToList();
		for (var i = 0; i < 300 && pulsing.Count == 0; i++)
		{
			Engine.Step();
			pulsing = View.GetComponentsInChildren<BaseCandyView>().Where(view => view.transform.localScale.x > 1.01f).ToList();
		}
		Assert.True(Time.time > FieldSettings.CheckCombinationsTimeout);
		Engine.Wait(FieldSettings.HintScaleTime * 0.5f);
		pulsing = View.GetComponentsInChildren<BaseCandyView>().Where(view => view.transform.localScale.x > 1.01f).ToList();
		Assert.Equal(2, pulsing.Count);
		EventsBus.Publish(new HideHintEvent());
		Engine.Wait(FieldSettings.HintScaleTime + 0.1f);
		Assert.All(pulsing, view => Assert.Equal(Vector3.one, view.transform.localScale));
	}

	[Fact]
	public void TheMusicIsMutedWhenTheMusicSettingIsOff()
	{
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
