/*
 * Colored special candy with an activation flag; Activate sets the flag to true, and nothing in
 * this class sets it back.
 */
using UnityEngine;

public class BaseColoredSpecialCandy : BaseColoredCandy, ISpecialCandy {
    bool _isActivated;

    public BaseColoredSpecialCandy(CandyColors color) : base(color) {}

    public bool IsActivated {
        get { return _isActivated; }
    }

    public void Activate(bool isUserAction) {
        _isActivated = true;
    }
}
