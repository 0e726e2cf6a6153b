/// <summary>
/// Shows the award that AwardsService gives (DialogAward) under its title (DialogTitleKey); its
/// closing tells AwardsService, which may show the next one.
/// </summary>
public class PopupAward : BasePopup
{
    public override void Show()
    {
        base.Show();
        Body.GetComponentInChildren<UISprite>().spriteName = AwardsService.DialogAward.Id;
        Labels["Count"].text = "x" + AwardsService.DialogAward.Count;
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate(AwardsService.DialogTitleKey);
    }

    protected override void OnClick()
    {
        Manager.HideWidget<PopupAward>();
    }

    protected override void Close()
    {
        base.Close();
        AwardsService.OnDialogClosed();
    }
}
