/*
 * Colored special cross candy that also has an activation index that can be read and set.
 */
using UnityEngine;

public class CrossCandy : BaseColoredSpecialCandy, ITwoActivationCandy {
    public CrossCandy(CandyColors color) : base(color) {}

    public int ActivationIndex { get; set; }
}
