using System;
using System.Collections.Generic;

/// <summary>
/// A cell that holds layers (child cells) over it, the last added on top. By default it takes a
/// candy, locks nothing, resists nearby matches and cannot be destroyed on its own.
/// </summary>
public abstract class BaseContainerCell : ICell {
    private readonly List<ICell> _children = new List<ICell>();

    public virtual bool IsAvailableForCandy => true;
    public virtual bool IsLockedForActions => false;
    public virtual bool DestroyFromAroundMatches => false;
    public virtual bool CandyIsDisabled => false;
    public virtual bool IsDestructable => false;
    public int ChangeStateIndex { get; set; }

    public ICell GetChild => _children.Count > 0 ? _children[_children.Count - 1] : null;

    public ICell FindChild(Type type) {
        return _children.FindLast(child => child.GetType() == type);
    }

    public void AddChild(ICell cell) {
        _children.Add(cell);
    }

    public ICell DestroyLastChild() {
        var child = GetChild;
        if (child != null)
            _children.RemoveAt(_children.Count - 1);
        return child;
    }
}
