/// <summary>
/// Published when the starter offer has been bought.
/// </summary>
public class BuyOfferEvent : IEvent
{
}
