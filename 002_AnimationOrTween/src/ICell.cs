/*
 * Contract for a board cell that can hold nested child cells and add, find or destroy them.
 */
using System;

public interface ICell
{
    bool IsAvailableForCandy { get; }
    bool IsLockedForActions { get; }
    bool DestroyFromAroundMatches { get; }
	bool CandyIsDisabled {get;}
	bool IsDestructable {get;}
	int ChangeStateIndex {get;set;}
	
	ICell GetChild{get;}
	ICell FindChild (Type type);
	
	void AddChild (ICell cell);
	ICell DestroyLastChild();
}
