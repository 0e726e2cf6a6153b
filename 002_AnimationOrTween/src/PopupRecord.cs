/*
 * Shows a leaderboard of up to MaxRecordsCount entries for the current level: friends' results
 * when logged in, plus the player's own entry inserted by score. Init builds the PartRecord rows
 * and resets the panel tween so it slides from the origin to the panel's designed position. Show
 * starts the social buttons and fills the rows. A successful authorization subscribes UpdateRecord
 * to RemoteService.OnSycnhronized, so the list refreshes once after the next sync, because
 * UpdateRecord unsubscribes itself. Hide and Destroy undo these subscriptions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PopupRecord : BasePopup
{
    private const int LimitInBox = 3;

    public const int MaxRecordsCount = 15;

    private UIGrid _grid;
    private PartRecord[] _records;

    protected override void Init()
    {
        base.Init();
        CreateGroup<PartRecord>(LimitInBox);
        CreateGroup<ScrollItemBox>(5);

        // The grid comes from the first row's parent, so at least one PartRecord row must exist.
        _records = Body.GetComponentsInChildren<PartRecord>();
        _grid = _records[0].transform.parent.GetComponent<UIGrid>();

        var panel = Body.transform.FindChild("Panel").gameObject;
        var tweenPosition = panel.GetComponent<TweenPosition>();
        // The designed position is read into "to" before the panel moves to zero, so the tween
        // carries it back into place.
        tweenPosition.to = panel.transform.localPosition;
        tweenPosition.from = panel.transform.localPosition = Vector3.zero;
        panel.transform.GetChild(0).gameObject.SetActive(false);
    }

    public override void Show()
    {
        base.Show();

        SocialButtons.Start(Buttons);
        SocialButtons.AuthorizationCompleted += AuthorizationCompleted;

        UpdateRecord();
    }

    public override void Hide()
    {
        SocialButtons.AuthorizationCompleted -= AuthorizationCompleted;
        SocialButtons.Stop();
        RemoteService.OnSycnhronized -= UpdateRecord;

        base.Hide();
    }

    public override void Destroy()
    {
        SocialButtons.AuthorizationCompleted -= AuthorizationCompleted;
        SocialButtons.Stop();
        RemoteService.OnSycnhronized -= UpdateRecord;

        base.Destroy();
    }

    private void AddPlayerProfile(List<KeyValuePair<LevelInfo, SocialUserInfo>> profiles)
    {
        var user = SocialNetwork.Get.IsLoggedIn ? GameDbController.Instance.GetFriendInfo(SocialNetwork.Get.UserId) : null;
        if (user == null)
        {
            user = SocialUserInfo.EmptyPlayerProfile;
        }

        if (user.Id == SocialNetwork.Get.UserId)
        {
            user.FirstName = Translator.Translate("player");
        }

        var levelInfo = GameDbController.Instance.GetLevelInfo(GameplaySettings.Level) ?? new LevelInfo(GameplaySettings.Level, 0, 0, false, false, 0);

        int index = 0;
        // Assumes profiles are sorted by descending score: index counts the leading entries that
        // score strictly higher, so on a tie the player goes before equal friends. With scores
        // 900, 500, 500 and the player at 500, index is 1.
        foreach (KeyValuePair<LevelInfo, SocialUserInfo> profilePair in profiles)
        {
            if (profilePair.Key.Score > levelInfo.Score)
            {
                index += 1;
            }
            else
            {
                break;
            }
        }

        profiles.Insert(index, new KeyValuePair<LevelInfo, SocialUserInfo>(levelInfo, user));

        // With 15 friends plus the inserted player there are 16 entries, and the last one is
        // dropped.
        if (profiles.Count > MaxRecordsCount)
        {
            profiles.RemoveRange(MaxRecordsCount, profiles.Count - MaxRecordsCount);
        }
    }

    private void UpdateRecord()
    {
        RemoteService.OnSycnhronized -= UpdateRecord;

        var profiles = SocialNetwork.Get.IsLoggedIn ? GameDbController.Instance.GetFriendsLevelInfosWithProfiles(GameplaySettings.Level, MaxRecordsCount) : new List<KeyValuePair<LevelInfo, SocialUserInfo>>();
        AddPlayerProfile(profiles);

        for (int i = 0; i < _records.Count(); i++)
        {
            _records[i].SetActive(i < profiles.Count);
            if (i < profiles.Count)
            {
                _records[i].Init(profiles[i], i);
            }
        }

        _grid.Reposition();
    }

    private void AuthorizationCompleted(bool isCorrect)
    {
        if (!isCorrect)
        {
            return;
        }

        RemoteService.OnSycnhronized += UpdateRecord;
    }
}
