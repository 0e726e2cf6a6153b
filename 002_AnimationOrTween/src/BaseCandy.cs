/*
 * Base for all candies: destroyable and matchable by default, and subclasses may override either.
 */
using UnityEngine;

public abstract class BaseCandy : ICandy {
    protected BaseCandy(){}

    public virtual bool IsDestoyable {
        get { return true; }
    }

    public virtual bool IsMatchable {
        get { return true; }
    }
}
