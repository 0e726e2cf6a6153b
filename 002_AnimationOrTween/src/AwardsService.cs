using System;

/// <summary>
/// Gives awards: money, lives, or items into the inventory (boosters and bonuses). The dialog
/// shows one award at a time through PopupAward, which reads DialogAward and DialogTitleKey and
/// calls OnDialogClosed when it closes.
/// </summary>
public static class AwardsService
{
    public const string MoneyId = "money";
    public const string LifeId = "life";

    static Action _onDialogClosed;

    public static AwardMeta DialogAward { get; private set; }
    public static string DialogTitleKey { get; private set; }

    /// <summary>
    /// withSync counts the award as already known to the game's server, as AddMoney and
    /// AddToInventory do.
    /// </summary>
    public static void ApplyAward(AwardMeta award, bool withSync)
    {
        switch (award.Id)
        {
            case MoneyId:
                GameDbController.Instance.AddMoney(award.Count, withSync);
                MoneyService.OnMoneyUpdated();
                break;
            case LifeId:
                PlayerLifes.Lifes += award.Count;
                break;
            default:
                GameDbController.Instance.AddToInventory(award.Id, award.Count, withSync);
                break;
        }
    }

    /// <summary>
    /// Applies the award when apply is set and the award is not just a notice of one already
    /// given, then shows it; onClosed runs when the dialog closes.
    /// </summary>
    public static void ApplyAwardWithDialog(AwardMeta award, bool apply, string titleKey, Action onClosed = null)
    {
        if (apply && !award.JustNotify)
        {
            ApplyAward(award, false);
        }

        DialogAward = award;
        DialogTitleKey = titleKey;
        _onDialogClosed = onClosed;
        WindowManager.Instance.ShowWidget<PopupAward>();
    }

    public static void OnDialogClosed()
    {
        var onClosed = _onDialogClosed;
        _onDialogClosed = null;
        if (onClosed != null)
        {
            onClosed();
        }
    }
}
