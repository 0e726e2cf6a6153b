/*
 * A value pair of item id and quantity, both 32-bit integers.
 */
using System;



public struct ItemMetadata
{
	public Int32 Id;
	public Int32 Quantity;
}
