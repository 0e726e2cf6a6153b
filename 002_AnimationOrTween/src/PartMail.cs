using UnityEngine;

/// <summary>
/// One row of PopupMail: a gift from a friend (inbox) or a friend asking for a life (request), with
/// the friend's name and photo. A row marked done is dimmed.
/// </summary>
public class PartMail : PartIcon
{
    [SerializeField] private UILabel _name;
    [SerializeField] private UILabel _message;
    [SerializeField] private GameObject _done;

    public bool IsInboxItem { get; private set; }

    public bool IsVisible
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    public bool IsDeactive
    {
        get { return _done.activeSelf; }
        set { _done.SetActive(value); }
    }

    public void InitInboxItem(MailItem item)
    {
        Init(item, true, "mailItemInbox");
    }

    public void InitRequestItem(MailItem item)
    {
        Init(item, false, "mailItemRequest");
    }

    private void Init(MailItem item, bool isInbox, string messageKey)
    {
        IsInboxItem = isInbox;
        IsDeactive = false;
        _message.text = Translator.Translate(messageKey);
        // A sender not among the known friends shows no name.
        var sender = GameDbController.Instance.GetFriendInfo(item.SenderId);
        _name.text = sender == null ? string.Empty : sender.Name;
        SetIcon(null);
        if (sender != null)
        {
            ImageCashService.GetTexture(sender.GetActualPhoto, SetIcon);
        }
    }
}
