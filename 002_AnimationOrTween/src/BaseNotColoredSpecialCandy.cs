/*
 * Colorless special candy with an activation flag; Activate is virtual so subclasses can record
 * more state after calling the base.
 */
using UnityEngine;

public class BaseNotColoredSpecialCandy : BaseCandy, ISpecialCandy { 
    bool _isActivated;

    public BaseNotColoredSpecialCandy(){}

    public bool IsActivated {
        get { return _isActivated; }
    }

    public virtual void Activate(bool isUserAction) {
        _isActivated = true;
    }
}
