/// <summary>
/// What PopupExit asks the player to confirm: closing the game, replaying the level or leaving it.
/// </summary>
public enum ConfirmType
{
    Cloce,
    Replay,
    Exit
}
