using System.Globalization;

public static class ScoreFormatting
{
    /// <summary>
    /// Groups the digits by three with spaces: 1234567 gives "1 234 567".
    /// </summary>
    public static string Formatting(int score)
    {
        var format = new NumberFormatInfo { NumberGroupSeparator = " " };
        return score.ToString("#,0", format);
    }
}
