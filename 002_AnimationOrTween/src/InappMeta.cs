/// <summary>
/// A money package sold in the store: its product id, its type, the money it gives and the bonus
/// on top.
/// </summary>
public class InappMeta
{
	public string Id;
	public string Type;
	public int Amount;
	public int BonusAmount;

	public InappMeta(string id, string type, int count, int bonus)
	{
		Id = id;
		Type = type;
		Amount = count;
		BonusAmount = bonus;
	}

	public int TotalAmount
	{
		get { return Amount + BonusAmount; }
	}
}
