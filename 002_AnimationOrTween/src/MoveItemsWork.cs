/*
 * Moves a rectangular block of candy views by DeltaMove, all taking the same time.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A block of candies falls (or shifts) together.
/// </summary>
public class MoveItemsWork : BaseFieldWork
{
	public MoveItemsWork(ICandyFieldView fieldView, MoveItemsCommand command) : base(fieldView, command)
	{
		var moved = new List<KeyValuePair<Index2D, ICandyView>>();
		for (var x = 0; x < command.BlockWidth; x++)
			for (var y = 0; y < command.BlockHeight; y++)
			{
				var index = new Index2D(command.FirstItemIndex.x + x, command.FirstItemIndex.y + y);
				// The view taken from each cell is paired with its target cell; every view is
				// collected before any MoveTo starts.
				moved.Add(new KeyValuePair<Index2D, ICandyView>(new Index2D(index.x + command.DeltaMove.x, index.y + command.DeltaMove.y), Take(index)));
			}
		// The time follows the longer axis: a DeltaMove of (0, -3) takes 3 × OneCellMovingTime.
		var time = FieldSettings.OneCellMovingTime * Mathf.Max(Mathf.Abs(command.DeltaMove.x), Mathf.Abs(command.DeltaMove.y));
		moved.ForEach(pair => MoveTo(pair.Value, pair.Key, time));
		CheckDone();
	}
}
