/// <summary>
/// Loading popup that sets a translated Loading label after the base translation.
/// </summary>
public class PopupPreloader : BasePopup
{
    protected override void Translate(IEvent @event = null)
    {
        base.Translate(@event);
        Labels["Loading"].text = Translator.Translate("loading");
    }
}
