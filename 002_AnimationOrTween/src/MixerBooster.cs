/*
 * Turns the ordinary candy at an index into a twist candy of the same color with a random
 * orientation, returning false for locked cells or candies that aren't ordinary.
 */
using UnityEngine;

public class MixerBooster {
    public static bool Apply(ICandyField field, Index2D targetIndex) {
        var cell = field.Cells.GetItem(targetIndex);
        if (cell.IsLockedForActions)
            return false;

        var currentCandy = field.Candies.GetItem(targetIndex) as OrdynaryCandy;
        if (currentCandy == null)
            return false;

        // Replacing a time-bonus candy lowers the scene's bonus count.
        if (currentCandy.WithBonusTime) {
            AppModel.LevelModel.TimeBonusesCountAtScene--;
		}

        var newCandy = new TwistCandy(currentCandy.Color, Random.value < 0.5f ? Disposition.Horisontal : Disposition.Vertical);
        field.Candies.SetItem(targetIndex, newCandy);
        CommandsQueue.Instance.Push(new ApplyMixerBoosterCommand(targetIndex, newCandy));
        return true;
    }
}
