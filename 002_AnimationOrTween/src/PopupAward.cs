/// <summary>
/// Shows one award that AwardsService gave (AwardsService.DialogAward under the title
/// DialogTitleKey) and tells AwardsService when it has closed.
/// </summary>
public class PopupAward : BasePopup
{
    private UISprite _icon;

    protected override void Init()
    {
        base.Init();
        _icon = Body.transform.FindChild("Body").FindChild("Icon").GetComponent<UISprite>();
    }

    public override void Show()
    {
        base.Show();
        _icon.spriteName = AwardsService.DialogAward.Id;
        Labels["Count"].text = "x" + AwardsService.DialogAward.Count;
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate(AwardsService.DialogTitleKey);
    }

    protected override void Close()
    {
        base.Close();
        AwardsService.OnDialogClosed();
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
            case "Ok":
                Manager.HideWidget<PopupAward>();
                break;
        }
    }
}
