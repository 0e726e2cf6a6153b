// Stand-in for the AdColony plugin's AdColonyAd: what the stand-in tells of an ad it played.
public class AdColonyAd
{
	public bool shown;
	public bool iapEnabled;

	public string toString()
	{
		return "shown: " + shown + ", iapEnabled: " + iapEnabled;
	}
}
