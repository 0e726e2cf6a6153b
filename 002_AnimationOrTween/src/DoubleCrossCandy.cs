/*
 * Cross candy variant built from two crosses; it takes the second cross's color.
 */
using UnityEngine;

public class DoubleCrossCandy : CrossCandy {
    public DoubleCrossCandy(CandyColors color) : base(color) {}
}
