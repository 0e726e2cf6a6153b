/// <summary>
/// Removes the candies (with their match effect) and the cells' layers, with their sounds.
/// </summary>
public class DestroyItemsWork : BaseFieldWork
{
	public DestroyItemsWork(ICandyFieldView fieldView, DestroyItemsCommand command) : base(fieldView, command)
	{
		foreach (var index in command.CandyIndexes)
		{
			var view = Take(index);
			// Indexes without a candy view are skipped, so no effect or destroy runs for them.
			if (view == null)
				continue;
			if (view.UseDefaultMatchEffect)
				EffectsManager.PlayEffect("Match3Effect", view.transform.position);
			view.DestroyCandy();
		}
		foreach (var pair in command.CellsToRemove)
		{
			// A cell may have no back, since blocked cells have none. The layer is destroyed only
			// where a back exists, but the layer's sound still plays.
			var back = fieldView.CellViews.GetItem(pair.Key);
			if (back != null)
				back.DestroyChild(pair.Value);
			if (pair.Value is IceCell)
				GameSoundsManager.PlayRemoveIceEffect();
			else if (pair.Value is PopcornCell)
				GameSoundsManager.PlayRemovePopcornEffect();
			else if (pair.Value is CannonLockCell)
				GameSoundsManager.PlayRemoveLockEffect();
		}
		// The regular match sound plays only for a removal with no source that removes candies. A
		// Basket source plays the fruit sound instead, and any other source plays neither.
		if (command.Source == null && command.CandyIndexes.Count > 0)
			GameSoundsManager.PlayRegularMatchEffect();
		else if (command.Source != null && command.Source.SourceType == DestroyItemsCommand.RemoveSources.Basket)
			GameSoundsManager.PlayCollectFruitEffect();
		// The work lasts for the candy removal time plus the command's own extra timeout.
		Wait(FieldSettings.RemoveCandiesTime + command.Timeout);
	}
}
