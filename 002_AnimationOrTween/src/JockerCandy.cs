/*
 * Colorless special candy with an optional match color and a candy type that can be set.
 * Activating it sets the base flag first and then records whether a user action triggered it.
 */
using UnityEngine;
using System;

public class JockerCandy : BaseNotColoredSpecialCandy {
    private Type _candyType;
    private bool _activaedByUser;

    public JockerCandy() {}

    public CandyColors? MatchColor { get; set; }

    public Type CandyType {
        get { return _candyType; }
        set { _candyType = value; }
    }

    public bool ActivaedByUser {
        get { return _activaedByUser; }
    }

    public override void Activate(bool isUserAction) {
        base.Activate(isUserAction);
        _activaedByUser = isUserAction;
    }
}
