/*
 * Fills one leaderboard row from a pair of level result and user, and shows or hides the row.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of a level's leaderboard: place, name, score and photo.
/// </summary>
public class PartRecord : PartIcon
{
    [SerializeField] private UILabel _place;
    [SerializeField] private UILabel _name;
    [SerializeField] private UILabel _score;

    public void Init(KeyValuePair<LevelInfo, SocialUserInfo> profile, int index)
    {
        // index is zero-based: row 0 shows place 1.
        _place.text = (index + 1).ToString();
        _name.text = profile.Value.FirstName;
        _score.text = ScoreFormatting.Formatting(profile.Key.Score);
        // Clears the previous photo before the new texture is requested.
        SetIcon(null);
        ImageCashService.GetTexture(profile.Value.GetActualPhoto, SetIcon);
    }

    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }
}
