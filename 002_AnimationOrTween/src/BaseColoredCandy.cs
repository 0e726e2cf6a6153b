/*
 * Adds a color to the candy base that can be changed after construction, so every colored candy
 * starts with the color its constructor receives.
 */
using UnityEngine;

public abstract class BaseColoredCandy : BaseCandy {
    CandyColors _color;

    protected BaseColoredCandy(CandyColors color) {
        _color = color;
    }

    public CandyColors Color {
        get { return _color; }
        set { _color = value; }
    }
}
