// Stand-in for the AdColony ads plugin (rewarded video, "V4VC"): it shows nothing and has no ad
// available in any zone until a test calls MakeAdAvailable; showing that ad then sends the
// plugin's events at once, with the reward when the test said the video is watched to its end.
using System;
using System.Collections.Generic;

public static class AdColony
{
	public delegate void VideoStartedDelegate();
	public delegate void VideoFinishedDelegate(bool adShown);
	public delegate void VideoFinishedWithInfoDelegate(AdColonyAd ad);
	public delegate void V4VCResultDelegate(bool success, string name, int amount);
	public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);

	public static event VideoStartedDelegate OnVideoStarted;
	public static event VideoFinishedDelegate OnVideoFinished;
	public static event VideoFinishedWithInfoDelegate OnVideoFinishedWithInfo;
	public static event V4VCResultDelegate OnV4VCResult;
	public static event AdAvailabilityChangeDelegate OnAdAvailabilityChange;

	/// <summary>What Configure was given.</summary>
	public static string AppVersion { get; private set; }
	public static string AppId { get; private set; }
	public static string[] ZoneIds { get; private set; }

	private static readonly Dictionary<string, bool> Available = new Dictionary<string, bool>();

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		AppVersion = appVersion;
		AppId = appId;
		ZoneIds = zoneIds;
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return zoneId != null && Available.ContainsKey(zoneId);
	}

	public static bool ShowV4VC(bool popupResult, string zoneId)
	{
		bool watched;
		if (zoneId == null || !Available.TryGetValue(zoneId, out watched))
			return false;
		Available.Remove(zoneId);
		if (OnAdAvailabilityChange != null) OnAdAvailabilityChange(false, zoneId);
		if (OnVideoStarted != null) OnVideoStarted();
		if (OnVideoFinished != null) OnVideoFinished(true);
		if (OnVideoFinishedWithInfo != null) OnVideoFinishedWithInfo(new AdColonyAd { shown = true });
		if (OnV4VCResult != null) OnV4VCResult(watched, zoneId, watched ? 1 : 0);
		return true;
	}

	public static void notifyIAPComplete(string productId, string transactionId, string currencyCode, double price)
	{
	}

	/// <summary>For tests only: one ad is available in the zone, watched to its end or not.</summary>
	public static void MakeAdAvailable(string zoneId, bool watched)
	{
		Available[zoneId] = watched;
		if (OnAdAvailabilityChange != null) OnAdAvailabilityChange(true, zoneId);
	}
}
