using System.Collections.Generic;

/// <summary>
/// The price list: the money packages sold in the store and the prices of the items bought for
/// money, by item id.
/// </summary>
public class MoneyMeta
{
	public readonly List<InappMeta> Payments = new List<InappMeta>();
	public readonly Dictionary<string, PriceMeta> Purchases = new Dictionary<string, PriceMeta>();
}
