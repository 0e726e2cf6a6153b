/*
 * Builds the board scene, injects touches through Input one frame at a time and turns cell indices
 * into screen points through the board's transform and the game camera. The swipe test checks
 * which subscriber gets the touch and that the pressed candy glows. The camera test checks that
 * the resolution scaler fits the whole board into view.
 */
using briveRaUtils;
using UnityEngine;
using Xunit;

/// <summary>
/// Touches on the game scene's board, read by TouchControl for the subscriber added last, and the
/// board's camera.
/// </summary>
public class GameSceneTests : BoardViewTest
{
	private Camera _camera;

	/// <summary>
	/// A cell, shifted by dx and dy in cell units, goes to the board's local space, then to world
	/// space through the view's transform, then to screen pixels. _camera must be set before this
	/// is called.
	/// </summary>
	private Vector2 Screen(Index2D index, float dx = 0f, float dy = 0f)
	{
		return _camera.WorldToScreenPoint(View.transform.TransformPoint(index.IndexToWorld(View.FieldDimensions, dx, dy)));
	}

	/// <summary>
	/// Touch id 0 is injected and one frame is run, so that TouchControl reads the phase before the
	/// next one.
	/// </summary>
	private void Touch(Vector2 position, TouchPhase phase)
	{
		Input.InjectTouch(0, position, phase);
		Engine.Step();
	}

	[Fact]
	public void ASwipeOrATapOnACellReachesTheTopSubscriberAndThePressedCandyGlows()
	{
		BuildScene();
		new GameObject("WindowManager").AddComponent<WindowManager>();
		_camera = Object.FindObjectOfType<GameCamera>().camera;
		var move = Level.Field.FindPossibleMoves()[0];
		var type = TouchContolType.Candy;
		// This start value is off the board, so it stays unchanged if no touch is reported.
		var reported = new Index2D(-100, -100);
		var direction = InputUtils.TouchDirection.None;
		var below = false;
		// Only the subscriber added last should be called, so this flag must stay false. It is
		// checked at the end.
		TouchControl.Instance.Subscribers.Add(() => below = true);
		TouchControl.Instance.Subscribers.Add(() =>
		{
			var index = TouchControl.Instance.Processing(type);
			// An index that is not on the board is ignored, which keeps reported at its last
			// value.
			if (!TouchControl.Instance.ContainsItem(index))
				return;
			reported = index;
			direction = InputUtils.Touches()[0].Direction;
		});
		Engine.Step();

		var candy = (BaseCandyView) View.CandyViews.GetItem(move.Key);
		Touch(Screen(move.Key), TouchPhase.Began);
		Assert.True(candy.GetComponentInChildren<GlowEffect>().gameObject.activeSelf);
		var to = Screen(move.Value);
		// The Moved point is 60% of the way from the pressed cell to its neighbour, which is past
		// the halfway mark.
		Touch(Screen(move.Key) + (to - Screen(move.Key)) * 0.6f, TouchPhase.Moved);
		Touch(to, TouchPhase.Ended);
		Assert.Equal(move.Key, reported);
		Assert.Equal(Direction(move.Key, move.Value), direction);
		Assert.False(candy.GetComponentInChildren<GlowEffect>(true).gameObject.activeSelf);
		Assert.False(below);

		type = TouchContolType.Booster;
		var cell = new Index2D(1, 1);
		// Offsets of -0.3 and +0.3 cell keep both phases inside the cell, whose edges are at ±0.5.
		// The booster type should therefore report the cell itself.
		Touch(Screen(cell, -0.3f), TouchPhase.Began);
		Touch(Screen(cell, 0.3f), TouchPhase.Ended);
		Assert.Equal(cell, reported);
	}

	[Fact]
	public void TheGameCameraShowsTheWholeBoard()
	{
		LevelDataLoader.SetupLevelModel(1);
		var go = new GameObject("GameCamera");
		var camera = go.AddComponent<Camera>();
		camera.orthographicSize = 8f;
		go.AddComponent<tk2dCamera>();
		go.AddComponent<CameraResolutionScaler>();
		// Adding the scaler must change the size that was set before it.
		Assert.NotEqual(8f, camera.orthographicSize);
		var size = AppModel.LevelModel.Metadata.GetActualFieldDimensions();
		// The board is centred in a 9 by 9 grid. For level 1's 7 by 7 board, first is (1,1) and
		// last is (7,7).
		var first = new Index2D((9 - size.x) / 2, (9 - size.y) / 2);
		var last = new Index2D(first.x + size.x - 1, first.y + size.y - 1);
		// Each corner is moved out by half a cell to the board's outer edge.
		foreach (var corner in new[] {first.IndexToWorld(new Vector2(9, 9), -0.5f, -0.5f), last.IndexToWorld(new Vector2(9, 9), 0.5f, 0.5f)})
		{
			var viewport = camera.WorldToViewportPoint(corner);
			Assert.InRange(viewport.x, 0f, 1f);
			Assert.InRange(viewport.y, 0f, 1f);
		}
	}
}
