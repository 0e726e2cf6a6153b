using System;

/// <summary>
/// Checks a purchase's key with the store. The purchase stays in the database as not validated
/// until the answer comes.
/// </summary>
public static class InapsValidation
{
    public static void ValidatePurchase(string productId, string keyForValidate, Action<bool> onValidated)
    {
        GameDbController.Instance.AddNotValidatedInap(productId, keyForValidate);
        var status = Store.VerifyReceipt(productId, keyForValidate);
        GameDbController.Instance.RemoveNotValidatedInap(productId, keyForValidate);
        onValidated(status);
    }
}
