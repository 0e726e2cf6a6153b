// Stand-in for the Flurry analytics plugin (FlurryAgent): it sends nothing and records the
// sessions and events it is given, so that a test can read them.
using System.Collections.Generic;

public class FlurryAgent
{
	public static readonly FlurryAgent Instance = new FlurryAgent();

	public readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();
	public string ApiKey { get; private set; }
	public string UserId { get; private set; }
	public bool InSession { get; private set; }

	public void onStartSession(string apiKey)
	{
		ApiKey = apiKey;
		InSession = true;
	}

	public void onEndSession()
	{
		InSession = false;
	}

	public void setUserID(string userId)
	{
		UserId = userId;
	}

	public void logEvent(string eventName)
	{
		logEvent(eventName, new Dictionary<string, string>());
	}

	public void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
	}
}
