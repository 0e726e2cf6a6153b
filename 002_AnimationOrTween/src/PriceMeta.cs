using System;
using System.Collections.Generic;

/// <summary>
/// The price of an item bought for money, by the count bought, and what the item is.
/// </summary>
public class PriceMeta
{
	public enum ItemType
	{
		Inventory,
		Lifes
	}

	public ItemType Type;
	public readonly Dictionary<int, int> ItemsPrices = new Dictionary<int, int>();

	/// <summary>
	/// The type is the member's name in any case ("lifes", "inventory").
	/// </summary>
	public PriceMeta(string type)
	{
		Type = (ItemType) Enum.Parse(typeof(ItemType), type, true);
	}
}
