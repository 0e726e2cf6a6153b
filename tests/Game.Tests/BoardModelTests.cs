/*
 * Drives a level's board model end to end. Each test starts a level from its JSON and, when given,
 * rows of candies; it then makes swaps or uses boosters and checks the commands taken from the
 * level, the events published and the field itself. Board rows are strings, one per y from 0, with
 * a letter per x (R red, G green, '.' no candy), and the cell callback gives each square's flag
 * bits, mapped to cells as BoardIsBuiltFromTheCellFlags shows. Take reads the commands made so far
 * and is called again after a step for later ones; Engine.Step and Engine.Wait advance frames or
 * seconds for whatever runs on time.
 */
using System.Collections.Generic;
using System.Linq;
using briveRaUtils;
using UnityEngine;
using Xunit;
using Dir = briveRaUtils.InputUtils.TouchDirection;

public class BoardModelTests : BoardTest
{
	[Fact]
	public void SwapThatMakesALineIsKeptAndCountsAMove()
	{
		// Swapping (2,0) right trades it with (3,0): a first row like RRGRY becomes RRRGY, a red
		// line at x 0 to 2, so the swap stays, Green ends at (3,0) and the moves drop from 10 to
		// 9.
		Start(Json(Classic, Moves10), Board);
		Assert.True(Move(2, 0, Dir.Right));
		var commands = Take();
		var swap = commands.OfType<SwitchCandiesCommand>().Single();
		Assert.Equal(I(2, 0), swap.FirstIndex);
		Assert.Equal(I(3, 0), swap.SecondIndex);
		Assert.True(swap.IsUserActionSwipe);
		Assert.Equal(CandyColors.Green, ((OrdynaryCandy) Field.Candies.GetItem(3, 0)).Color);
		Assert.Equal(9, Published<PlayerMovesCountChangedEvent>().Single().MovesCountLeft);
		Assert.Equal(1, Level.LevelStats.CandyMoves);
	}

	[Fact]
	public void SwapWithoutLineIsSwappedBackAndCostsNoMove()
	{
		Start(Json(Classic, Moves10), Board);
		// Moving (0,0) down makes no line, so two swaps come out, the user's and the swap back,
		// which is not a user action; (0,0) keeps its Red and all 10 moves remain.
		Assert.False(Move(0, 0, Dir.Bottom));
		Assert.Equal(new[] {true, false}, Take().OfType<SwitchCandiesCommand>().Select(c => c.IsUserActionSwipe));
		Assert.Equal(CandyColors.Red, ((OrdynaryCandy) Field.Candies.GetItem(0, 0)).Color);
		Assert.Empty(Published<PlayerMovesCountChangedEvent>());
		Assert.Equal(10, Level.MovesLeft);
	}

	[Fact]
	public void LinesAreRemovedScoredHitTheirCellsAndTheBoardRefills()
	{
		// Jelly under (0,0), ice (no candy) at (1,1) beside the line.
		Start(Json(Classic, Moves10, cell: (x, y, v) => x == 0 && y == 0 ? v | 4 : x == 1 && y == 1 ? v | 32 : v),
			"RRGRY", "B.BYG", "GBYGB", "YVGBV", "VYVVY");
		// RRGRY becomes RRRGY and the red line at (0,0) to (2,0) goes; the jelly under (0,0) and
		// the ice at (1,1), just below (1,0), are both hit, leave their cells empty and each count
		// towards its target.
		Assert.True(Move(2, 0, Dir.Right));
		var commands = Take();
		var destroy = commands.OfType<DestroyItemsCommand>().First();
		Assert.Equal(new[] {I(0, 0), I(1, 0), I(2, 0)}, destroy.CandyIndexes.OrderBy(i => i.x));
		Assert.Contains(destroy.CellsToRemove, pair => pair.Key == I(0, 0) && pair.Value is JellyCell);
		Assert.Contains(destroy.CellsToRemove, pair => pair.Key == I(1, 1) && pair.Value is IceCell);
		Assert.Null(Field.Cells.GetItem(0, 0).GetChild);
		Assert.Null(Field.Cells.GetItem(1, 1).GetChild);
		Assert.Contains(Published<UpdateTargetsEvent>(), e => e.Type == TargetType.Jelly);
		Assert.Contains(Published<UpdateTargetsEvent>(), e => e.Type == TargetType.Ice);
		var scores = commands.OfType<AddScoreCommand>().SelectMany(c => c.ScoresToAdd).ToList();
		Assert.Contains(scores, s => s.Score == ScoreActionsHub.Match3Score && s.Color == CandyColors.Red);
		Assert.Contains(scores, s => s.Index == I(0, 0) && s.Score == ScoreActionsHub.JellyScore);
		// Cascades after the refill can only add score, so the check is a lower bound: the line,
		// the jelly and one BlockScore at least.
		Assert.True(Level.ActionsHub.Score >= ScoreActionsHub.Match3Score + ScoreActionsHub.JellyScore + ScoreActionsHub.BlockScore);
		Assert.NotEmpty(commands.OfType<MoveInCandiesCommand>());
		Assert.Contains(commands.OfType<MoveItemsCommand>(), c => c.FirstItemIndex == I(1, 0));
		// After the refill every square that can hold a candy has one and no line is left
		// standing.
		AssertBoardFull();
		Assert.Empty(Field.FindMatches());
	}

	[Fact]
	public void LinesOfFourAndFiveAndCornersMakeSpecialCandies()
	{
		var made = new List<SpawnSpecialCandyInfo>();
		// Each case lays its rows over the top of Board. Swapping (2,0) down in RRGRB over BGRYG
		// gives RRRRB, four reds; in RRGRR it gives five; swapping (2,0) right in RRGRY, with reds
		// below at (2,1) and (2,2), makes RRRGY crossing that column, a corner.
		foreach (var rows in new[] {new[] {"RRGRB", "BGRYG"}, new[] {"RRGRR", "BGRYG"}, new[] {"RRGRY", "BGRYG", "GBRGB"}})
		{
			Start(Json(Classic, Moves10), rows.Concat(Board.Skip(rows.Length)).ToArray());
			Assert.True(Move(2, 0, rows.Length == 3 ? Dir.Right : Dir.Bottom));
			made.Add(Take().OfType<SpawnCandiesCommand>().First().SpawnInfos.Single());
		}
		Assert.Equal(I(2, 0), made[0].Index);
		// The four along row 0 make a Vertical twist at the swapped square, the five a jocker, and
		// the corner a red cross where line and column meet.
		Assert.Equal(Disposition.Vertical, ((TwistCandy) made[0].Candy).Disposition);
		Assert.IsType<JockerCandy>(made[1].Candy);
		Assert.Equal(I(2, 0), made[2].Index);
		Assert.Equal(CandyColors.Red, Assert.IsType<CrossCandy>(made[2].Candy).Color);
		Assert.Contains(Published<UpdateTargetsEvent>(), e => e.Type == TargetType.Bear);
	}

	[Fact]
	public void SpecialCandyInALineFiresItsMatcher()
	{
		Start(Json(Classic, Moves10), Board);
		// The red horizontal twist at (0,0) becomes part of the swap's red line, so it fires and
		// its blow takes the rest of row 0, including (3,0), just filled by the swap, and (4,0).
		Set(0, 0, new TwistCandy(CandyColors.Red, Disposition.Horisontal));
		Assert.True(Move(2, 0, Dir.Right));
		var commands = Take();
		Assert.Contains(commands.OfType<ActivateSpecialCandiesCommand>(), c => c.Indexes.Contains(I(0, 0)));
		Assert.Contains(commands.OfType<PlayEffectCommand>(), c => c.EffectToPlay == PlayEffectCommand.Effects.TwistHorisontalBlow);
		var blow = commands.OfType<DestroyItemsCommand>().Single(c => c.Source != null && c.Source.SourceType == DestroyItemsCommand.RemoveSources.Twist);
		Assert.Contains(I(0, 0), blow.CandyIndexes);
		Assert.Contains(I(3, 0), blow.CandyIndexes);
		Assert.Contains(I(4, 0), blow.CandyIndexes);
	}

	[Fact]
	public void CrossFiresTwiceBeforeItLeaves()
	{
		Start(Json(Classic, Moves10), Board);
		// The cross at (0,0) fires twice: the first blow hits squares around it such as (1,1) but
		// not (0,0), the second takes (0,0) as well.
		Set(0, 0, new CrossCandy(CandyColors.Red));
		Assert.True(Move(2, 0, Dir.Right));
		var commands = Take();
		Assert.Equal(2, commands.OfType<PlayEffectCommand>().Count(c => c.EffectToPlay == PlayEffectCommand.Effects.CrossBlow && c.FieldIndex == I(0, 0)));
		var blows = commands.OfType<DestroyItemsCommand>().Where(c => c.Source != null && c.Source.SourceType == DestroyItemsCommand.RemoveSources.Cross).ToList();
		Assert.DoesNotContain(I(0, 0), blows[0].CandyIndexes);
		Assert.Contains(I(1, 1), blows[0].CandyIndexes);
		Assert.Contains(I(0, 0), blows[1].CandyIndexes);
	}

	[Fact]
	public void TwoSpecialCandiesSwappedTogetherCombine()
	{
		Start(Json(Classic, Moves10), Board);
		// Swapping a horizontal twist at (0,2) with a vertical one at (1,2) combines them into one
		// double blow that reaches (4,2) along the row and (1,4) down the column.
		Set(0, 2, new TwistCandy(CandyColors.Green, Disposition.Horisontal));
		Set(1, 2, new TwistCandy(CandyColors.Blue, Disposition.Vertical));
		Assert.True(Move(0, 2, Dir.Right));
		var commands = Take();
		var aggregate = commands.OfType<AggregateCandiesCommand>().Single();
		Assert.Equal(I(0, 2), aggregate.FirstIndex);
		Assert.Equal(I(1, 2), aggregate.SecondIndex);
		Assert.Contains(commands.OfType<PlayEffectCommand>(), c => c.EffectToPlay == PlayEffectCommand.Effects.DoubleTwistBlow);
		var blow = commands.OfType<DestroyItemsCommand>().Single(c => c.Source != null && c.Source.SourceType == DestroyItemsCommand.RemoveSources.DoubleTwist);
		Assert.Contains(I(4, 2), blow.CandyIndexes);
		Assert.Contains(I(1, 4), blow.CandyIndexes);
		Assert.Contains(Published<UpdateTargetsEvent>(), e => e.Type == TargetType.TwistTwist);
	}

	[Fact]
	public void JockerSwappedWithACandyRemovesItsColour()
	{
		Start(Json(Classic, Moves10), Board);
		Set(2, 2, new JockerCandy());
		var greens = new List<Index2D>();
		// Every green but the one at (3,2) is listed before the swap; the jocker swapped with that
		// green removes all of them plus both swapped squares.
		Field.ForEachIndex(i => { if (Field.ColorAt(i) == CandyColors.Green && i != I(3, 2)) greens.Add(i); });
		Assert.True(Move(2, 2, Dir.Right));
		var blow = Take().OfType<DestroyItemsCommand>().Single(c => c.Source != null && c.Source.SourceType == DestroyItemsCommand.RemoveSources.JockerSerias);
		// x*9+y orders both lists the same way; it is unique while y stays below 9, as on this 5
		// by 5 board.
		Assert.Equal(greens.Concat(new[] {I(2, 2), I(3, 2)}).OrderBy(i => i.x * 9 + i.y), blow.CandyIndexes.OrderBy(i => i.x * 9 + i.y));
	}

	[Fact]
	public void LevelStartSetsTheColourPolicyAndNewCandiesUseTheLevelColours()
	{
		// The level with id 10 and colours cut to 0, 2 and 4 runs under the Easy policy, and every
		// candy laid has one of those three colours (squares with no candy pass); the unchanged
		// JSON, id 5 with all five colours, gives Neutral again.
		Start(Json(Classic, Moves10).Replace("\"id\": \"5\"", "\"id\": \"10\"").Replace("[0, 1, 2, 3, 4]", "[0, 2, 4]"));
		Assert.Equal("Easy", CandyColorHelper.ActivePolicy.Name);
		Field.ForEachIndex(i => Assert.True(Field.Candies.GetItem(i) == null || new[] {0, 2, 4}.Contains((int) Field.ColorAt(i).Value)));
		Start(Json(Classic, Moves10));
		Assert.Equal("Neutral", CandyColorHelper.ActivePolicy.Name);
	}

	[Fact]
	public void ShortLevelPlaysFromItsJsonToLevelFinished()
	{
		// With a limit of one move the first swap is kept and a second at (0,4) is refused; one
		// more frame lets the level finish, and the result kept in GameplaySettings matches the
		// event: one move and the same score.
		Start(Json(Classic, ", \"moveLimit\": 1"), Board);
		Assert.True(Move(2, 0, Dir.Right));
		Assert.False(Move(0, 4, Dir.Right));
		Engine.Step(1);
		var finished = Published<LevelFinishedEvent>().Single();
		Assert.Equal(Level.ActionsHub.Score, finished.Score);
		Assert.Equal(3, finished.Stars);
		var end = Take().OfType<EndGameCommand>().Single();
		Assert.True(end.IsWin);
		Assert.Equal(1, GameplaySettings.CurrentLevelResult.CandyMoves);
		Assert.Equal(finished.Score, GameplaySettings.TotalScore);
	}

	[Fact]
	public void OrderLevelIsWonByItsTargetsAndTurnsMovesLeftIntoBonusTwists()
	{
		// Ordering item 1 three times adds a RedCandy target of 3 beside the Turn target of the 10
		// moves; the red line of three from the swap meets it, so the last target is reported met.
		Start(Json("Order", Moves10 + ", \"_itemsToOrder\": [{\"item\": 1, \"quantity\": 3}]"), Board);
		var targets = Published<InitTargetsEvent>().Single().Targets;
		Assert.Contains(new Target(TargetType.Turn, 10), targets);
		Assert.Contains(new Target(TargetType.RedCandy, 3), targets);
		Assert.True(Move(2, 0, Dir.Right));
		Assert.True(Published<LastTargetEvent>().Single().Status);
		Take();
		// One more frame turns the 9 moves left into 9 bonus twists, each adding at least
		// BonusTwistScore to the final score.
		Engine.Step(1);
		var commands = Take();
		var bonus = commands.OfType<ChangeCandiesCommand>().First().CandiesToChange;
		Assert.Equal(9, bonus.Count);
		Assert.All(bonus, pair => Assert.True(((TwistCandy) pair.Value).IsBonus));
		Assert.True(commands.OfType<EndGameCommand>().Single().IsWin);
		Assert.True(Published<LevelFinishedEvent>().Single().Score >= 9 * ScoreActionsHub.BonusTwistScore);
	}

	[Fact]
	public void DropDownFruitLeavesAtAnExitAndCounts()
	{
		// Row 4 is all exits (flag 512). The swap at (2,4) turns VVYVB into VVVYB; that line below
		// the fruit at (0,3) goes, the fruit falls to (0,4) and leaves there through the basket,
		// meeting the one Blackberry target.
		Start(Json("Drop down", Moves10 + ", \"ingredients\": [1, 0], \"ingredientSpawnDensity\": 3, \"numIngredientsOnScreen\": 1",
			cell: (x, y, v) => y == 4 && x < 5 ? v | 512 : v), "RRGRY", "BGBYG", "GBYGB", "*VGBV", "VVYVB");
		Set(0, 3, new BlackberryFruit());
		Assert.Contains(new Target(TargetType.Blackberry, 1), Published<InitTargetsEvent>().Single().Targets);
		Assert.True(Move(2, 4, Dir.Right));
		var basket = Take().OfType<DestroyItemsCommand>().Single(c => c.Source != null && c.Source.SourceType == DestroyItemsCommand.RemoveSources.Basket);
		Assert.Equal(I(0, 4), basket.CandyIndexes.Single());
		Assert.Contains(Published<UpdateTargetsEvent>(), e => e.Type == TargetType.Blackberry);
		Assert.Equal(0, Level.LevelStats.FruitsOnScene);
		Engine.Step(1);
		Assert.True(Take().OfType<EndGameCommand>().Single().IsWin);
	}

	[Fact]
	public void TimedLevelRunsDownTakesBonusTimeAndLosesWhenTimeIsOut()
	{
		TimeLevelsPrefs.IncreaseBonusTimeFactor(5);
		// The star thresholds are raised out of reach, so running out of time ends with no star;
		// the 10-second limit shows 10.1 left at the start.
		Start(Json(Classic, ", \"timeLimit\": 10").Replace("[10, 20, 30]", "[100000, 200000, 300000]"), Board);
		Assert.Equal(10.1f, AppModel.LevelModel.ControllerTimeLeft, 3);
		// This candy at (0,0) is in the swap's line and, once matched, takes the time left from
		// 10.1 to 15.1, with no time bonus left on the board.
		Set(0, 0, new OrdynaryCandy(CandyColors.Red, true));
		Assert.True(Move(2, 0, Dir.Right));
		Assert.Equal(15.1f, AppModel.LevelModel.ControllerTimeLeft, 3);
		Assert.Equal(FieldSettings.TimeFromBonus, Take().OfType<ChangeTimeCommand>().Single().DeltaTime);
		Assert.Equal(0, AppModel.LevelModel.TimeBonusesCountAtScene);
		// After 11 seconds about 4.1 remain: the low-time mode is on and the level still runs; 5
		// more seconds end it with 0 stars and a loss.
		Engine.Wait(11f);
		Assert.True(Published<WrongTimeModeEnabledEvent>().Single().IsEnabled);
		Assert.Empty(Published<LevelFinishedEvent>());
		Engine.Wait(5f);
		Assert.Equal(0, Published<LevelFinishedEvent>().Single().Stars);
		var commands = Take();
		Assert.False(commands.OfType<EndGameCommand>().Single().IsWin);
		// The hint that came while the time ran out stops with the level.
		Assert.Same(commands.OfType<HintStartCommand>().Single().Hint, commands.OfType<HintStopCommand>().Single().Hint);
	}

	[Fact]
	public void BombBlastsWhenItsTimerRunsOut()
	{
		Start(Json(Classic, Moves10), Board);
		// The first swap takes this bomb's timer to 0 and it blasts at (4,4); the next frame ends
		// the level as lost.
		Set(4, 4, new BombCandy(CandyColors.Blue, 1, 0));
		Assert.True(Move(2, 0, Dir.Right));
		var commands = Take();
		Assert.Equal(0, commands.OfType<UpdateBombTimerCommand>().Single().TimerValue);
		Assert.Equal(I(4, 4), commands.OfType<BlastBombCommand>().Single().BombIndex);
		Engine.Step(1);
		Assert.False(Take().OfType<EndGameCommand>().Single().IsWin);
		Assert.Equal(GameState.Lose, Level.LevelStats.GameStatus);
	}

	[Fact]
	public void PopcornGrowsAndAFreeCannonShootsJellyAfterAMove()
	{
		// Flag 16384 makes (4,4) a PopcornPecsCell and 131072 makes (4,3) a cannon with no lock;
		// neither holds a candy. After one move a popcorn cell appears on the field and the cannon
		// places a cell that adds 1 to the jelly target.
		Start(Json(Classic, Moves10, cell: (x, y, v) => x == 4 && y == 4 ? 16384 : x == 4 && y == 3 ? 131072 : v),
			"RRGRY", "BGBYG", "GBYGB", "YVGB.", "VYVV.");
		Assert.True(Move(2, 0, Dir.Right));
		var commands = Take();
		var popcorn = commands.OfType<SpawnCellCommand>().Single();
		Assert.IsType<PopcornCell>(popcorn.Cell);
		Assert.Same(popcorn.Cell, Field.Cells.GetItem(popcorn.SpawnIndex).GetChild);
		Assert.Equal(1, AppModel.LevelModel.PopcornsOnFieldCount);
		var shot = commands.OfType<CannonSpawnCellCommand>().Single();
		Assert.Equal(I(4, 3), shot.CannonIndex);
		Assert.Same(shot.Cell, Field.Cells.GetItem(shot.SpawnIndex).GetChild);
		Assert.Contains(Published<UpdateTargetsEvent>(), e => e.Type == TargetType.Jelly && e.Delta == 1);
	}

	[Fact]
	public void NoMoveLeftReshufflesAndAnIdleBoardShowsAHint()
	{
		// These rows allow no swap that makes a line; one frame reshuffles them into a board with
		// a move but no standing line.
		Start(Json(Classic, Moves10), "RBGVY", "GVYRB", "YRBGV", "BGVYR", "VYRBG");
		Assert.Empty(Field.FindPossibleMoves());
		Engine.Step(1);
		Assert.Single(Take().OfType<MixingCandiesCommand>());
		Assert.NotEmpty(Field.FindPossibleMoves());
		Assert.Empty(Field.FindMatches());
		Engine.Wait(FieldSettings.CheckCombinationsTimeout + 0.1f);
		Take().OfType<HintStartCommand>().Single();
		// A tap hides the hint; another comes after the idle time.
		EventsBus.Publish(new HideHintEvent());
		Engine.Wait(FieldSettings.CheckCombinationsTimeout + 0.1f);
		var hint = Take().OfType<HintStartCommand>().Single().Hint;
		// The swap follows the hint, taking its second square as right of or below the first, and
		// stops that same hint.
		Assert.True(Move(hint[0].x, hint[0].y, hint[1].x > hint[0].x ? Dir.Right : Dir.Bottom));
		Assert.Same(hint, Take().OfType<HintStopCommand>().Single().Hint);
	}

	[Fact]
	public void BoostersApplyAtTheirCellOrAddMoves()
	{
		Start(Json(Classic, Moves10), Board);
		// A square with no cell takes no booster.
		Assert.False(Booster(Boosters.Manipulator, I(6, 6)));
		// The mixer turns the green candy at (1,1) into a twist of the same colour; the
		// manipulator removes the candy at (3,3) and the board refills.
		Assert.True(Booster(Boosters.Mixer, I(1, 1)));
		Assert.Equal(CandyColors.Green, Assert.IsType<TwistCandy>(Field.Candies.GetItem(1, 1)).Color);
		Assert.Equal(I(1, 1), Take().OfType<ApplyMixerBoosterCommand>().Single().CandyIndex);
		Assert.True(Booster(Boosters.Manipulator, I(3, 3)));
		var commands = Take();
		Assert.Equal(I(3, 3), commands.OfType<ApplyManipulatorBoosterCommand>().Single().Index);
		Assert.Contains(I(3, 3), commands.OfType<DestroyItemsCommand>().First().CandyIndexes);
		AssertBoardFull();
		// Neither earlier booster cost a move, so the Moves booster takes 10 to 15; the Time
		// booster is refused on a level limited by moves.
		Assert.True(Booster(Boosters.Moves));
		Assert.Equal(15, Published<PlayerMovesCountChangedEvent>().Last().MovesCountLeft);
		Assert.False(Booster(Boosters.Time));
	}

	[Fact]
	public void BoardIsBuiltFromTheCellFlags()
	{
		var bits = new Dictionary<Index2D, int>
		{
			{I(0, 1), 1 | 4}, {I(1, 1), 1 | 8}, {I(2, 1), 1 | 32}, {I(3, 1), 1 | 64}, {I(4, 1), 1 | 8192},
			{I(0, 2), 128}, {I(1, 2), 16384}, {I(2, 2), 65536}, {I(3, 2), 131072 | 262144 | 524288}, {I(4, 4), 1 | 512},
		};
		Engine.Reset();
		// The level starts from its JSON alone, with no rows laid over it, so each square's
		// content comes only from its flag bits.
		Level = LevelController.StartLevel(new LevelModel(JSONToLevel.GetLevel(
			Json(Classic, Moves10, cell: (x, y, v) => bits.ContainsKey(I(x, y)) ? bits[I(x, y)] : v))));
		ICell Cell(int x, int y) { return Field.Cells.GetItem(x, y); }
		Assert.True(((FreeCell) Cell(0, 0)).IsSpawnPoint);
		Assert.IsType<JellyCell>(Cell(0, 1).GetChild);
		Assert.IsType<StarJellyCell>(Cell(1, 1).GetChild);
		Assert.IsType<IceCell>(Cell(2, 1).GetChild);
		// Flag 64 gives two layers of ice: destroying the top one leaves another; the cannon at
		// (3,2) likewise has two locks.
		Assert.IsType<IceCell>(Cell(3, 1).DestroyLastChild());
		Assert.IsType<IceCell>(Cell(3, 1).GetChild);
		Assert.IsType<PopcornCell>(Cell(4, 1).GetChild);
		Assert.IsType<BlockedCell>(Cell(0, 2));
		Assert.IsType<PopcornPecsCell>(Cell(1, 2));
		Assert.IsType<CrystalCell>(Cell(2, 2));
		Assert.True(((FreeCell) Cell(3, 2)).IsCannon);
		Assert.IsType<CannonLockCell>(Cell(3, 2).DestroyLastChild());
		Assert.IsType<CannonLockCell>(Cell(3, 2).GetChild);
		Assert.True(((FreeCell) Cell(4, 4)).IsIngredientOut);
		Assert.Null(Cell(5, 0));
		// The squares with ice, a block, a popcorn source, a crystal or a cannon hold no candy,
		// while (4,1) under popcorn holds an item with no colour.
		foreach (var empty in new[] {I(2, 1), I(3, 1), I(0, 2), I(1, 2), I(2, 2), I(3, 2)})
			Assert.Null(Field.Candies.GetItem(empty));
		Assert.NotNull(Field.Candies.GetItem(4, 1));
		Assert.Null(Field.ColorAt(I(4, 1)));
		Assert.Equal(1, AppModel.LevelModel.PopcornsOnFieldCount);
		var commands = Take();
		// The 5 by 5 board gives 25 cells and 19 candies, 25 less the six empty squares.
		Assert.Equal(25, commands.OfType<AddCellsCommand>().Single().Cells.Count);
		Assert.Equal(19, commands.OfType<AddCandiesCommand>().Single().Candies.Count);
	}

	[Fact]
	public void CandiesFallThroughPortals()
	{
		// (0,1) is the portal entry (2048), (0,2) gets flags 0 and no candy, and (0,3) is the exit
		// (4096). Swapping (0,3) down gives RRRGV on row 3; once that line goes, the candy at
		// (0,1) passes through the portal into (0,3).
		Start(Json(Classic, Moves10 + ", \"portals\": [[[0, 1], [0, 3]]]",
			cell: (x, y, v) => x == 0 && y == 1 ? v | 2048 : x == 0 && y == 2 ? 0 : x == 0 && y == 3 ? v | 4096 : v),
			"RRGRY", "BGBYG", ".BYGB", "BRRGV", "RYVVY");
		Assert.True(Move(0, 3, Dir.Bottom));
		var teleport = Take().OfType<TeleportCandiesCommand>().First().TeleportRecords.First();
		Assert.Equal(I(0, 1), teleport.Key);
		Assert.Equal(I(0, 3), teleport.Value);
		AssertBoardFull();
	}

	[Fact]
	public void EveryLevelOfTheMapStartsWithAMoveAndItsTargets()
	{
		// Levels 1 to 43 and 10001, 10002 load from their Resources files; each must open with a
		// possible move, and any mode but Classic with at least two targets.
		foreach (var id in Enumerable.Range(1, 43).Concat(new[] {10001, 10002}))
		{
			Engine.Reset();
			Events.Clear();
			LevelDataLoader.SetupLevelModel(id);
			Level = LevelController.StartLevel(AppModel.LevelModel);
			Assert.True(Published<InitTargetsEvent>().Single().Targets.Count >= 2 || AppModel.LevelModel.Metadata.GameMode == GameMode.Classic);
			Assert.NotEmpty(Field.FindPossibleMoves());
		}
		// Three levels are checked for their flags: 27 is timed, 20 is drop down and 43 has
		// portals.
		Assert.True(JSONToLevel.GetLevel(((TextAsset) Resources.Load("Metadata/Levels/level27", typeof(TextAsset))).text).IsTimeLimitedLevel);
		Assert.Equal(GameMode.DropDown, JSONToLevel.GetLevel(((TextAsset) Resources.Load("Metadata/Levels/level20", typeof(TextAsset))).text).GameMode);
		Assert.True(JSONToLevel.GetLevel(((TextAsset) Resources.Load("Metadata/Levels/level43", typeof(TextAsset))).text).HasPortals);
	}
}
