using System;
using System.Collections.Generic;
using System.Linq;
using briveRaUtils;
using UnityEngine;

/// <summary>
/// Starts a level from its JSON on a board the test lays out, records the events the level
/// publishes and hands over the commands it queued.
/// </summary>
public abstract class BoardTest : GameTest, IDisposable
{
	protected readonly List<IEvent> Events = new List<IEvent>();
	protected LevelController Level;
	private readonly EventsBus.Handler _record;

	protected BoardTest()
	{
		UnityEngine.Random.seed = 7;
		_record = Events.Add;
		foreach (var type in new[] {typeof(PlayerMovesCountChangedEvent), typeof(InitTargetsEvent), typeof(UpdateTargetsEvent),
			typeof(LastTargetEvent), typeof(LevelFinishedEvent), typeof(WrongTimeModeEnabledEvent)})
			EventsBus.AddEventListener(type, _record);
	}

	public new void Dispose()
	{
		EventsBus.RemoveEventListener(_record);
		base.Dispose();
	}

	protected CandyField Field { get { return Level.Field; } }

	/// <summary>
	/// A level of the given mode whose cells fill the first w columns and h rows, spawn points on
	/// row 0; cell(x, y, value) may change each cell's bits.
	/// </summary>
	protected static string Json(string mode, string extra, int w = 5, int h = 5, Func<int, int, int, int> cell = null)
	{
		var columns = Enumerable.Range(0, 9).Select(x => "[" + string.Join(",", Enumerable.Range(0, 9).Select(y =>
		{
			var value = x < w && y < h ? 1 | (y == 0 ? 16 : 0) : 0;
			return (cell == null ? value : cell(x, y, value)).ToString();
		})) + "]");
		return "{\"id\": \"5\", \"gameModeName\": \"" + mode + "\", \"colours\": [0, 1, 2, 3, 4], \"scoreTargets\": [10, 20, 30]" +
			extra + ", \"tileMap\": [" + string.Join(",", columns) + "]}";
	}

	protected const string Classic = "Classic moves";
	protected const string Moves10 = ", \"moveLimit\": 10";

	/// <summary>
	/// No line, and the swaps (2,0) right, (0,4) right and (2,4) right make one.
	/// </summary>
	protected static readonly string[] Board = {"RRGRY", "BGBYG", "GBYGB", "YVGBV", "VYVVY"};

	protected void Start(string json, params string[] rows)
	{
		Engine.Reset();
		Level = LevelController.StartLevel(new LevelModel(JSONToLevel.GetLevel(json)));
		Put(rows);
		Take();
	}

	/// <summary>
	/// One string a row: R, B, G, V, Y an ordinary candy of that colour, '.' none, any other
	/// character leaves the cell's candy.
	/// </summary>
	protected void Put(params string[] rows)
	{
		for (var y = 0; y < rows.Length; y++)
			for (var x = 0; x < rows[y].Length; x++)
			{
				var color = "RBGVY.".IndexOf(rows[y][x]);
				if (color >= 0)
					Field.Candies.SetItem(x, y, color == 5 ? null : new OrdynaryCandy((CandyColors) color));
			}
	}

	protected void Set(int x, int y, ICandy candy)
	{
		Field.Candies.SetItem(x, y, candy);
	}

	protected bool Move(int x, int y, InputUtils.TouchDirection direction)
	{
		var result = false;
		EventsBus.Publish(new MoveActionEvent(new Index2D(x, y), direction, moved => result = moved));
		return result;
	}

	protected bool Booster(Boosters booster, Index2D? index = null, bool free = false)
	{
		var result = false;
		EventsBus.Publish(new ApplyBoosterEvent(booster, applied => result = applied, index, free));
		return result;
	}

	/// <summary>
	/// Empties CommandsQueue, unpacking parallel and serial commands.
	/// </summary>
	protected List<ICommand> Take()
	{
		var result = new List<ICommand>();
		while (!CommandsQueue.Instance.IsFree)
			Unpack(CommandsQueue.Instance.Pop(), result);
		return result;
	}

	private static void Unpack(ICommand command, List<ICommand> result)
	{
		var inner = command is ParallelCommand ? ((ParallelCommand) command).Commands
			: command is SerialCommand ? ((SerialCommand) command).Commands : null;
		if (inner == null)
			result.Add(command);
		else
			inner.ForEach(c => Unpack(c, result));
	}

	protected List<T> Published<T>()
	{
		return Events.OfType<T>().ToList();
	}

	protected static Index2D I(int x, int y)
	{
		return new Index2D(x, y);
	}

	protected void AssertBoardFull()
	{
		Field.ForEachIndex(index =>
		{
			var cell = Field.Cells.GetItem(index);
			if (cell is FreeCell && cell.IsAvailableForCandy && !cell.IsLockedForActions)
				Xunit.Assert.NotNull(Field.Candies.GetItem(index));
		});
	}
}
