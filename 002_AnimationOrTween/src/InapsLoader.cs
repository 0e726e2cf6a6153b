using System;
using System.Linq;

/// <summary>
/// Loads the prices of the money sets and of the starter offer from the store.
/// </summary>
public static class InapsLoader
{
    public static event Action OnInapsLoaded;

    public static bool IsLoaded { get; private set; }

    public static void LoadInnaps()
    {
        var packages = briveRaUtils.PriceList.AllPackages.Concat(new[] { AppModel.StartOffer.GetOfferPackage() });
        MonetizationManager.Instance.LoadProducts(packages, () =>
        {
            IsLoaded = true;
            if (OnInapsLoaded != null)
            {
                OnInapsLoaded();
            }
        });
    }
}
