/*
 * Maps each money set to its store product id and back. GetMoneyInfo pairs that id with the price
 * text MonetizationManager reports for it, so the price is read fresh on each call.
 */
using System.Collections.Generic;
using System.Linq;

namespace briveRaUtils
{
    /// <summary>
    /// The store's product id of each money set, and its price as the store gives it.
    /// </summary>
    public static class PriceList
    {
        static readonly Dictionary<MoneySet, string> Packages = new Dictionary<MoneySet, string>
        {
            {MoneySet.coins1, "com.almero.candy.coins_1"},
            {MoneySet.coins2, "com.almero.candy.coins_2"},
            {MoneySet.coins3, "com.almero.candy.coins_3"},
            {MoneySet.coins4, "com.almero.candy.coins_4"},
        };

        public static IEnumerable<string> AllPackages
        {
            get { return Packages.Values; }
        }

        public static MoneyInfo GetMoneyInfo(MoneySet set)
        {
            // A set with no entry here throws KeyNotFoundException instead of giving a default.
            var package = Packages[set];
            return new MoneyInfo(MonetizationManager.Instance.GetProductPriceStr(package), package);
        }

        public static MoneySet GetMoneySet(string package)
        {
            // Searches the entries one by one; an id that no set has throws
            // InvalidOperationException.
            return Packages.First(pair => pair.Value == package).Key;
        }
    }
}
