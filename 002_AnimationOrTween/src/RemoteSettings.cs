/// <summary>
/// The game server's addresses. ServerHost is the setting: the host and the tests point it at the
/// server they start.
/// </summary>
public static class RemoteSettings
{
    public static string ServerHost = "http://127.0.0.1:8087/";

    public static string ServerURL
    {
        get { return ServerHost + "api"; }
    }

    public static string CheckTockenURL
    {
        get { return ServerHost + "check_token"; }
    }
}
