// Stand-in for the app store's billing service (in-app purchases of the release platform): it
// answers product queries from its catalogue, which is empty until a test or the host fills it,
// and answers every purchase unpaid. Only a test's own call to PayNextPurchase makes the next
// purchase of a product pay; the receipt it then issues verifies once.
using System;
using System.Collections.Generic;

public static class Store
{
	/// <summary>The store's catalogue: product id to its price text.</summary>
	public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();

	private static readonly HashSet<string> PaidNext = new HashSet<string>();
	private static readonly Dictionary<string, string> Receipts = new Dictionary<string, string>();

	/// <summary>Answers with the price of each asked product that the catalogue holds.</summary>
	public static void RequestProducts(IEnumerable<string> productIds, Action<Dictionary<string, string>> onLoaded)
	{
		var result = new Dictionary<string, string>();
		foreach (var id in productIds)
		{
			if (id != null && Prices.ContainsKey(id))
				result[id] = Prices[id];
		}
		onLoaded(result);
	}

	/// <summary>Answers with a receipt when paid, or null when not.</summary>
	public static void Purchase(string productId, Action<string> onComplete)
	{
		if (!PaidNext.Remove(productId))
		{
			onComplete(null);
			return;
		}
		var receipt = Guid.NewGuid().ToString("N");
		Receipts[receipt] = productId;
		onComplete(receipt);
	}

	/// <summary>True once for a receipt this store issued for the product.</summary>
	public static bool VerifyReceipt(string productId, string receipt)
	{
		string paidProduct;
		return receipt != null && Receipts.TryGetValue(receipt, out paidProduct) && paidProduct == productId && Receipts.Remove(receipt);
	}

	/// <summary>For tests only: the next purchase of the product is paid.</summary>
	public static void PayNextPurchase(string productId)
	{
		PaidNext.Add(productId);
	}
}
