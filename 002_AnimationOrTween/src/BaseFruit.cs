/*
 * Fruit base that overrides both candy defaults, so fruits are neither destroyable nor matchable.
 */
using UnityEngine;

public class BaseFruit : BaseCandy, IFruit {
    public BaseFruit() {}

    public override bool IsDestoyable {
        get { return false; }
    }

    public override bool IsMatchable {
        get { return false; }
    }
}
