/*
 * Wraps a purchase in a preloader: the widget shows before MonetizationManager.Purchase and hides
 * once the outcome is known, then onPurchaseComplete gets the success flag and the product id.
 */
using UnityEngine;

public static class MonetizationHelper
{
    public static void PurchaseItemWithPreloader(string package, System.Action<bool, string> onPurchaseComplete)
    {
        WindowManager.Instance.ShowWidget<PopupPreloader>();

        MonetizationManager.Instance.Purchase(package,
            (productId, keyForValidate) => { OnCompletePurchase(productId, keyForValidate, onPurchaseComplete); });
    }

    private static void OnCompletePurchase(string productId, string keyForValidate, System.Action<bool, string> onPurchaseComplete)
    {
        // A null key is reported as a failed purchase without validation, while a key is checked
        // by InapsValidation and its status is passed on as the result.
        if (keyForValidate != null)
        {
            InapsValidation.ValidatePurchase(productId, keyForValidate, (status) =>
            {
                WindowManager.Instance.HideWidget<PopupPreloader>();
                if (!status)
                {
                    Debug.LogError("Invalid inap validation: ProductId = " + productId + "\n keyForValidate = " + keyForValidate);
                }

                onPurchaseComplete(status, productId);
            });
        }
        else
        {
            WindowManager.Instance.HideWidget<PopupPreloader>();
            Debug.Log("Can't purchase item " + productId);
            onPurchaseComplete(false, productId);
        }
    }
}
