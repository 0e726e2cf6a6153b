/*
 * Keeps a FlurryAgent analytics session open for the app's lifetime and offers static methods that
 * log game events. The MonoBehaviour survives scene loads and opens the session with the key for
 * the current platform. It ends the session on pause or destroy and opens a new one on resume.
 * Most events pass their parameter dictionary through AppendDictionary, which adds the levels A/B
 * case index. Per-level play and finish counts persist in PlayerPrefs. Tutorial timing uses one
 * shared static start time, so TutorialStarted must run before TutorialFinished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Statistic : MonoBehaviour
{

    public const string PlayLevelCountKeyPrefix = "PlayLevelsCount_";
    public const string FinishLevelCountKeyPrefix = "FinishLevelsCount_";

    public string IosFlurryKey;
    public string AndroidFlurryKey;

    /// <summary>
    /// Only one start time is held, so timing two tutorials at once would measure both from the
    /// later start.
    /// </summary>
    private static DateTime _startTutorialTime;

    /// <summary>
    /// Only the iPhone player uses the iOS key; Android, the editor and every other platform use
    /// the Android key.
    /// </summary>
    public string FlurryApiKey { get { return Application.platform == RuntimePlatform.IPhonePlayer ? IosFlurryKey : AndroidFlurryKey; } }

    private void Awake()
    {
        // Without this, loading a new scene would destroy the object, and its Start would not open
        // the session again.
        DontDestroyOnLoad(this);
    }

    private void Start()
    {
        FlurryAgent.Instance.onStartSession(FlurryApiKey);
    }

    // Events.
    public static void LevelStarted(int levelId, string policyName, bool isRestart = false)
    {
        // The stored count defaults to 1, so the first play reports count 1 and first_time 1, and
        // then 2 is saved for the next play.
        var playCount = PlayerPrefs.GetInt(PlayLevelCountKeyPrefix + levelId, 1);
        FlurryAgent.Instance.logEvent("LEVEL_" + levelId + "_PLAY", AppendDictionary(new Dictionary<string, string> () {
    	    {"restarted", isRestart ? "1" : "0"},
    	    {"policy", policyName},
    	    {"first_time", playCount <= 1 ? "1" : "0"},
    	    {"count", playCount.ToString()}
    	}));
        PlayerPrefs.SetInt(PlayLevelCountKeyPrefix + levelId, playCount + 1);
    }

    public static void LevelRestarted(int levelId, string policyName)
    {
        // A restart counts as another play and increments the same play counter, with restarted
        // set to 1.
        LevelStarted(levelId, policyName, true);
    }

    public static void LevelFinished(int levelId, int playTime, int movesUsed, int looseCount, int score, int starsCount, string policyName)
    {
        // This counter is separate from the play counter and uses the same default of 1.
        var playerLevels = PlayerPrefs.GetInt(FinishLevelCountKeyPrefix + levelId, 1);

        // Score rounds to the nearest thousand, so 12400 becomes 12000 and 12600 becomes 13000.
        // Play time rounds up to a multiple of ten, so 41 becomes 50 and 40 stays 40.
        int scoreRounded = Mathf.RoundToInt(score / 1000.0f) * 1000;
        int playTimeRounded = Mathf.CeilToInt(playTime / 10.0f) * 10;

        FlurryAgent.Instance.logEvent("LEVEL_" + levelId + "_END"
            , AppendDictionary(new Dictionary<string, string> () {
    		    {"win", starsCount > 0 ? "1" : "0"},
    		    {"score", scoreRounded.ToString()},
    		    {"stars", starsCount.ToString()},
    		    {"first_time", playerLevels <= 1 ? "1" : "0"},
    		    {"count", playerLevels.ToString()},
    		    {"duration", playTimeRounded.ToString()},
    		    {"moves", movesUsed.ToString()},
    		    {"loose_count", looseCount.ToString()},
    		    {"policy", policyName}
            }));

        PlayerPrefs.SetInt(FinishLevelCountKeyPrefix + levelId, playerLevels + 1);
    }

    public static void LevelLoosed(int levelId, int playTime, int movesUsed, int looseCount, string policyName)
    {
        // A loss is logged as a finish with zero score and zero stars, so win is 0 and it
        // increments the same finish counter as a win.
        LevelFinished(levelId, playTime, movesUsed, looseCount, 0, 0, policyName);
    }

    public static void LastChanceUsed(int levelId, string policyName, bool isAdShow = false)
    {
        FlurryAgent.Instance.logEvent("last_chance_used", AppendDictionary(new Dictionary<string, string> () {
            {"level_id", levelId.ToString()},
            {"random_policy", policyName},
            {"ad_use", isAdShow.ToString()}
        }));
    }

    public static void BoosterUsed(string boosterId, int levelId, string policyName)
    {
        // The event name carries the booster id, so each booster is logged as its own event.
        FlurryAgent.Instance.logEvent(boosterId + "_used", AppendDictionary(new Dictionary<string, string> () {
            {"level_id", levelId.ToString()},
            {"random_policy", policyName},
        }));
    }

    public static void TutorialStarted (string tutorialId)
    {
        _startTutorialTime = DateTime.Now;
    }

    public static void TutorialFinished(string tutorialId)
    {
        // Elapsed wall-clock time since TutorialStarted is rounded to whole seconds.
        int duration = Mathf.RoundToInt((float)(DateTime.Now - _startTutorialTime).TotalSeconds);
        FlurryAgent.Instance.logEvent("TUTORIAL_" + tutorialId, AppendDictionary(new Dictionary<string, string> () {
            {"duration", duration.ToString()}
        }));
    }

    public static void FirstTimeWindowOpened(string windowName)
    {
        var key = "window_opened_" + windowName;
        // The key doubles as the event name and the PlayerPrefs flag, so each window is logged
        // only until the flag is saved.
        if (PlayerPrefs.HasKey(key))
            return;
        
        FlurryAgent.Instance.logEvent(key);
        
        PlayerPrefs.SetInt(key, 1);
    }

    public static void CustomEvent(string eventName)
    {
        FlurryAgent.Instance.logEvent(eventName);
    }

    // Social.
    public static void SocialConnectPressed()
    {
        FlurryAgent.Instance.logEvent("social_connect_pressed");
    }

    public static void SocialConnected(string userId)
    {
        FlurryAgent.Instance.logEvent("social_connected");
        // The social user id is also passed to FlurryAgent as its user ID after the connect event
        // is logged.
        FlurryAgent.Instance.setUserID(userId);
    }

    public static void SocialLogOut()
    {
        FlurryAgent.Instance.logEvent("social_logout");
    }

    // Monetization.
    public static void AddMoneyPressed()
    {
        FlurryAgent.Instance.logEvent("add_money_pressed");
    }

    public static void StartOfferPurchashed()
    {
        FlurryAgent.Instance.logEvent("start_offer_purchashed", AppendDictionary(new Dictionary<string, string> () {
            {"OfferABTest", AppModel.StartOffer.CaseIndex.ToString()}
        }));
    }

    public static void BuyMoneyPressed(int amount)
    {
        // The amount is part of the event name, so each pack size appears as a separate event with
        // no parameters.
        FlurryAgent.Instance.logEvent("buy_money_pressed_" + amount);
    }

    public static void MoneyPurchasheNotValid(string productId)
    {
        FlurryAgent.Instance.logEvent("invalid_money_purchase", AppendDictionary(new Dictionary<string, string> () {
            { "product_id", productId }
        }));
    }

    public static void MoneyPurchashed(int amount, int levelId = -1)
    {
        // A levelId of -1 is sent when the caller gives no level.
        FlurryAgent.Instance.logEvent("money_purchashed_" + amount, AppendDictionary(new Dictionary<string, string> () {
            {"level_id", levelId.ToString()}
        }));
    }

    public static void Rating(bool isConfirm, int levelId, int showCount, int ab)
    {
        var type = isConfirm ? "CONFIRM" : "LATER";
        FlurryAgent.Instance.logEvent("RATE_" + type, AppendDictionary(new Dictionary<string, string> () {
            {"level_id", levelId.ToString()},
            {"show_count", showCount.ToString()},
            {"ab", ab.ToString()},
        }));
    }

    /// <summary>
    /// The method changes the caller's dictionary in place and returns it. Add throws if the caller
    /// already included "LevelsABTest".
    /// </summary>
    private static Dictionary<string, string> AppendDictionary(Dictionary<string, string> dict)
    {
        dict.Add("LevelsABTest", LevelDataLoader.LevelsMetaABTest.CaseIndex.ToString());
        return dict;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Each pause ends the session, and each resume starts a fresh one with the same platform
        // key.
        if (pauseStatus)
            FlurryAgent.Instance.onEndSession();
        else
            FlurryAgent.Instance.onStartSession(FlurryApiKey);
    }

    private void OnDestroy()
    {
        FlurryAgent.Instance.onEndSession();
    }
}
