using System;
using System.Collections.Generic;

/// <summary>
/// The game's side of the store: product prices and purchases.
/// </summary>
public class MonetizationManager
{
    static MonetizationManager _instance;

    readonly Dictionary<string, string> _prices = new Dictionary<string, string>();

    public static MonetizationManager Instance
    {
        get { return _instance ?? (_instance = new MonetizationManager()); }
    }

    /// <summary>
    /// The store's answer reaches onComplete with the product id and the key to validate, which is
    /// null when nothing was paid.
    /// </summary>
    public void Purchase(string package, Action<string, string> onComplete)
    {
        Store.Purchase(package, receipt => onComplete(package, receipt));
    }

    public void LoadProducts(IEnumerable<string> packages, Action onLoaded)
    {
        Store.RequestProducts(packages, prices =>
        {
            foreach (var pair in prices)
            {
                _prices[pair.Key] = pair.Value;
            }
            onLoaded();
        });
    }

    /// <summary>
    /// Empty until the store has given the product's price.
    /// </summary>
    public string GetProductPriceStr(string package)
    {
        string price;
        return package != null && _prices.TryGetValue(package, out price) ? price : string.Empty;
    }
}
