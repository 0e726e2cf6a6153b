/// <summary>
/// Event, sent from level controller when game finished (defeat or victory)
/// </summary>
public class LevelFinishedEvent : IEvent
{
    public int Score;
    /// <summary>
    /// Stars earned; sent for both defeat and victory.
    /// </summary>
    public int Stars;
    
    public LevelFinishedEvent(int score, int stars)
    {
        Score = score;
        Stars = stars;
    }
}
