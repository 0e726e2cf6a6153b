/// <summary>
/// Pairs a product id with its validation key.
/// </summary>
public class InapDBInfo
{
    public string ProductId;
    public string ValidationKey;

    public InapDBInfo()
    {
    }

    public InapDBInfo(string productId, string validationKey)
    {
        ProductId = productId;
        ValidationKey = validationKey;
    }

    public override string ToString()
    {
        // A null field prints as empty text, because C# string concatenation treats null as empty.
        return ProductId + " : " + ValidationKey;
    }
}
