using UnityEngine;

/// <summary>
/// One friend to ask for a life, in PopupRequest: name and photo. Only active rows are shown and
/// asked.
/// </summary>
public class PartRequest : PartIcon
{
    [SerializeField] private UILabel _name;

    private SocialUserInfo _userInfo;

    public bool IsActive
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    public SocialUserInfo UserInfo
    {
        get { return _userInfo; }
        set
        {
            _userInfo = value;
            _name.text = value.Name;
            SetIcon(null);
            ImageCashService.GetTexture(value.GetActualPhoto, SetIcon);
        }
    }

    /// <summary>
    /// Lets go of the friend and the photo.
    /// </summary>
    public void Clear()
    {
        _userInfo = null;
        _name.text = string.Empty;
        SetIcon(null);
    }
}
