/*
 * Decides when to open the rating widget, using one of two variants chosen from CaseIndex, with
 * all state kept in PlayerPrefs. Each Show call that passes the variant's gate raises a stored
 * counter. When the counter equals the stored target, the widget opens, the target moves on by the
 * variant's progression, the show count rises and today is marked. Variant 0 waits until IsStarted
 * is set and targets 0, 5, 10, 15 and so on. Variant 1 ignores IsStarted, stops once IsSet is
 * true, and targets 5, 10, 20, 40 and so on. Both skip a day that is already marked.
 */
using System;

public class RatingABTest : BaseABTest
{
    public const int StartedLevel = 15;
    private const string ShowNumberKey = "RatingShowNumber";
    private const string ShowCountKey = "RatingShowCount";
    private const string CurrentNumberKey = "RatingCurrentNumber";
    private const string IsSetKey = "RatingIsSet";
    private const string IsThisDayKey = "RatingSetDay";
    private const string IsStartedKey = "RatingStarted";

    private readonly int _showNumber;
    private readonly Func<bool> _isNotShow;
    private readonly Func<int, int> _progression;

    public RatingABTest()
    {
        // ABIndex is static, so the last instance constructed sets the value that other code
        // reads.
        ABIndex = CaseIndex;
        if (CaseIndex == 0)
        {
            _isNotShow = IsNotShowA;
            _progression = ProgressionA;
        }
        else
        {
            _isNotShow = IsNotShowB;
            _progression = ProgressionB;
            _showNumber = 5;
        }
    }

    public bool Show()
    {
        // A gated call returns before touching the counter, so calls made before the start or on a
        // day already shown do not count toward the next target.
        if(_isNotShow()) return false;
        var current = UnityEngine.PlayerPrefs.GetInt(CurrentNumberKey, 0);
        // Once a target is stored it overrides the field; the field only seeds the first target.
        var showNumber = UnityEngine.PlayerPrefs.GetInt(ShowNumberKey, _showNumber);
        var res = false;
        if (current == showNumber)
        {
            UnityEngine.PlayerPrefs.SetInt(ShowNumberKey, _progression(showNumber));
            ShowCount++;
            IsThisDay = true;
            WindowManager.Instance.ShowWidget<PopupRating>();
            res = true;
        }
        UnityEngine.PlayerPrefs.SetInt(CurrentNumberKey, current + 1);
        UnityEngine.PlayerPrefs.Save();
        return res;
    }

    private bool IsNotShowA()
    {
        return !IsStarted || IsThisDay;
    }

    private bool IsNotShowB()
    {
        return IsSet || IsThisDay;
    }

    private int ProgressionA(int value)
    {
        return value + 5;
    }

    private int ProgressionB(int value)
    {
        return value * 2;
    }

    public override int VariantsCount
    {
        get { return 2; }
    }

    public override string Name
    {
        get { return "RatingABTest"; }
    }

    public static bool IsSet
    {
        get { return UnityEngine.PlayerPrefs.GetInt(IsSetKey, 0) == 1; }
        set
        {
            UnityEngine.PlayerPrefs.SetInt(IsSetKey, value ? 1 : 0);
            UnityEngine.PlayerPrefs.Save();
        }
    }

    public bool IsThisDay
    {
        // With no stored day the default is yesterday, so the flag reads false. Only the day of
        // the year is stored and compared, not the year.
        get { return UnityEngine.PlayerPrefs.GetInt(IsThisDayKey, DateTime.Now.DayOfYear - 1) == DateTime.Now.DayOfYear; }
        set
        {
            // Writing false leaves the stored day untouched; the flag reads false again by itself
            // on another day.
            if(!value) return;
            UnityEngine.PlayerPrefs.SetInt(IsThisDayKey, DateTime.Now.DayOfYear);
            UnityEngine.PlayerPrefs.Save();
        }
    }

    public static bool IsStarted
    {
        get { return UnityEngine.PlayerPrefs.GetInt(IsStartedKey, 0) == 1; }
        set
        {
            UnityEngine.PlayerPrefs.SetInt(IsStartedKey, value ? 1 : 0);
            UnityEngine.PlayerPrefs.Save();
        }
    }

    public static int ShowCount
    {
        get { return UnityEngine.PlayerPrefs.GetInt(ShowCountKey, 0); }
        private set
        {
            UnityEngine.PlayerPrefs.SetInt(ShowCountKey, value);
            UnityEngine.PlayerPrefs.Save();
        }
    }

    public static int ABIndex { get; private set; }
}
