/// <summary>
/// Flags a response as an error when its text contains error anywhere.
/// </summary>
public static class ErrorChecker
{
    public static bool IsError(string json)
    {
        return json.Contains("error");
    }
}
