using UnityEngine;
using Xunit;
using Dir = briveRaUtils.InputUtils.TouchDirection;

/// <summary>
/// The game scene's board as the host builds it (the cameras, the board's view with its back
/// builder, the music), with the sounds, playing level 1.
/// </summary>
public abstract class BoardViewTest : GameTest
{
	protected CandyFieldView View;

	protected BoardViewTest()
	{
		UnityEngine.Random.seed = 7;
	}

	protected void BuildScene(int level = 1)
	{
		LevelDataLoader.SetupLevelModel(level);
		new GameObject("AudioManager").AddComponent<AudioManager>();
		View = Scenes.BuildBoard();
		Settle();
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
}
