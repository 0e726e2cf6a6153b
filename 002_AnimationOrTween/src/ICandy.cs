/*
 * Declares two read-only flags for a candy: whether it is matchable and whether it is destroyable.
 */
using UnityEngine;

public interface ICandy
{
	bool IsMatchable 
	{
		get;
	}

	bool IsDestoyable
	{
		get;
	}
}
