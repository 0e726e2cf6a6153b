/// <summary>
/// Holds player settings and progress: the sound and music toggles, the current level index and the
/// life count.
/// </summary>
public class PlayerInfo
{
    public bool SoundIsEnabled;
    public bool MusicIsEnabled;
    public int CurentLevelIndex;
    public int Lifes;

    /// <summary>
    /// Leaves both toggles false and both counts at zero.
    /// </summary>
    public PlayerInfo() { }

    public PlayerInfo(bool soundIsEnabled, bool musicIsEnabled, int curentLevelIndex, int lifes)
    {
        SoundIsEnabled = soundIsEnabled;
        MusicIsEnabled = musicIsEnabled;
        CurentLevelIndex = curentLevelIndex;
        Lifes = lifes;
    }

}
