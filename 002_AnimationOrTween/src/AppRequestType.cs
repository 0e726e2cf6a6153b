/// <summary>
/// What an app request sent through a social network asks of the friend: to install the game, or
/// to answer a request inside it (a life).
/// </summary>
public enum AppRequestType
{
    Invite,
    Request
}
