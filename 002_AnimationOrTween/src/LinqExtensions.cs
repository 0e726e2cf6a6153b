/*
 * Lazily yields, in array order, each item the predicate accepts.
 */
using System;
using System.Collections.Generic;

public static class LinqExtensions
{
	public static IEnumerable<T> Where<T>(T[] array, Func<T, bool> predicate)
	{
		foreach (var item in array)
		{
			if (predicate(item))
			{
				yield return item;
			}
		}
	}
}
