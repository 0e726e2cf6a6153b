/// <summary>
/// A money package as the store offers it: its price text and its product id.
/// </summary>
public class MoneyInfo
{
    public readonly string Price;
    public readonly string Package;

    public MoneyInfo(string price, string package)
    {
        Price = price;
        Package = package;
    }
}
