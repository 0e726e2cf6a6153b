/*
 * Collects score entries for a command, each with a grid position, a score, a delay and an
 * optional candy color. All three Append overloads add to one list, which is either new or the
 * caller's own list.
 */
using System.Collections.Generic;

public class AddScoreCommand : ICommand
{
	private List<AddScoreInfo> _scoresToAdd;
	public AddScoreCommand()
	{
		_scoresToAdd = new List<AddScoreInfo>();
	}

    public AddScoreCommand(List<AddScoreInfo> scores)
    {
        _scoresToAdd = scores;
    }

	public List<AddScoreInfo> ScoresToAdd
	{
		get { return _scoresToAdd; }
	}

    public void Append(Index2D position, int score, float delay = 0, CandyColors? color = null)
	{
		_scoresToAdd.Add(new AddScoreInfo(position, score, delay, color));
	}

	public void Append(IEnumerable<AddScoreInfo> scores)
	{
		_scoresToAdd.AddRange(scores);
	}

    /// <summary>
    /// Every pair gets the same delay and no color. For example, two pairs with delay 0.5 give two
    /// entries, both delayed 0.5.
    /// </summary>
    public void Append(IEnumerable<KeyValuePair<Index2D, int>> scores, float delay = 0)
	{
		foreach (var score in scores)
		{
            _scoresToAdd.Add(new AddScoreInfo(score.Key, score.Value, delay));
		}
	}

	public struct AddScoreInfo
	{
		public Index2D Index;
		public int Score;
		public float AddDelay;
        public CandyColors? Color;

        public AddScoreInfo(Index2D index, int score, float addDelay = 0, CandyColors? color = null)		
		{
			Index = index;
			Score = score;
			AddDelay = addDelay;
			Color = color;
		}
	}
}
