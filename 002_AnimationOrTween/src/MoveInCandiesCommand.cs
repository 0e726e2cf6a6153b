/*
 * Command that brings a list of candies in at a spawn index, shifted by a vertical delta, with a
 * timeout that defaults to zero and a new-candies flag that defaults to true.
 */
using System.Collections.Generic;

public class MoveInCandiesCommand : ICommand {
    public Index2D SpawnIndex;
    public List<ICandy> Candies;
    public int MoveDeltaY;
    public float Timeout;
    public bool IsNewCandies;

    public MoveInCandiesCommand(Index2D spawnIndex, int moveDeltaY, float timeout = 0f,
        bool isNewCandies = true) {
        SpawnIndex = spawnIndex;
        MoveDeltaY = moveDeltaY;
        // This overload starts with an empty list, which AddCandy then fills.
        Candies = new List<ICandy>();
        Timeout = timeout;
        IsNewCandies = isNewCandies;
    }

    public MoveInCandiesCommand(Index2D spawnIndex, int moveDeltaY, List<ICandy> candies, float timeout = 0f,
        bool isNewCandies = true) {
        SpawnIndex = spawnIndex;
        MoveDeltaY = moveDeltaY;
        // This overload keeps the caller's list, so AddCandy also changes that list.
        Candies = candies;
        Timeout = timeout;
        IsNewCandies = isNewCandies;
    }

    public void AddCandy(ICandy candy) {
        Candies.Add(candy);
    }
}
