/*
 * Colored bomb candy with a timer that can be changed later and a move count fixed when it is
 * created.
 */
using UnityEngine;

public class BombCandy : BaseColoredCandy {
    public int Timer;
    public readonly int CreationMoveCount;

    public BombCandy(CandyColors color, int timer, int moveCount) : base(color) {
        Timer = timer;
        CreationMoveCount = moveCount;
    }
}
