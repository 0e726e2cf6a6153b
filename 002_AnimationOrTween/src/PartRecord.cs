using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of a level's leaderboard: place, name, score and photo of the player or a friend.
/// </summary>
public class PartRecord : PartIcon
{
    [SerializeField] private UILabel _place;
    [SerializeField] private UILabel _name;
    [SerializeField] private UILabel _score;

    public void Init(KeyValuePair<LevelInfo, SocialUserInfo> profile, int index)
    {
        _place.text = (index + 1).ToString();
        _name.text = profile.Value.FirstName;
        _score.text = profile.Key.Score.ToString();
        SetIcon(null);
        if (!string.IsNullOrEmpty(profile.Value.GetActualPhoto))
        {
            ImageCashService.GetTexture(profile.Value.GetActualPhoto, SetIcon);
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
