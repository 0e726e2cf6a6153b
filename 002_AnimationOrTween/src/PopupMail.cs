/*
 * Mail popup listing inbox items followed by requests from MailService.ActualMail. It starts with
 * four PartMail rows and adds more when there is more mail. SendAll and AcceptAll call the
 * service, and then Deactivate marks the matching rows. When no visible, active row of the other
 * kind remains, the popup hides itself.
 */
using UnityEngine;
using System;

public class PopupMail : BasePopup
{
    public const int LimitInBox = 4;

    PartMail[] _mails;
    UIGrid _grid;

    #region Base Popup

    protected override void Init()
    {
        base.Init();

        var bodyTransform = Body.transform.FindChild("Body");
        var from = ConstantsForResolution.MixingStartPosition[GUIResolution.ResolutionIndex];
        bodyTransform.GetComponent<TweenPosition>().from = from;
        bodyTransform.localPosition = from;
        _grid = Body.GetComponentInChildren<UIGrid>();
        CreateGroup<PartMail>(LimitInBox);
        _mails = Body.GetComponentsInChildren<PartMail>();
    }

    public override void Show()
    {
        base.Show();

        BuildMailList();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("mailPopupName");
        Labels["Message"].text = Translator.Translate("mailMessage");
        Labels["SendAll"].text = Translator.Translate("mailBtnSendAll");
        Labels["AcceptAll"].text = Translator.Translate("mailBtnAcceptAll");
    }

    void BuildMailList()
    {
        // A null ActualMail counts as no mail, so the empty message shows.
        var inboxCount = MailService.ActualMail == null ? 0 : MailService.ActualMail.Inbox.Count;
        var allCount = inboxCount + (MailService.ActualMail == null ? 0 : MailService.ActualMail.Requests.Count);

        Labels["Message"].gameObject.SetActive(allCount == 0);

        if (_mails.Length < allCount)
        {
            // For example, with 4 rows and 10 messages, (10-4)/4 = 1.5 rounds up to 2, plus 1
            // gives 3 ScrollItemBox groups; the PartMail array is then gathered again.
            CreateGroup<ScrollItemBox>(Mathf.CeilToInt((allCount - _mails.Length) / (float)LimitInBox) + 1);
            _mails = Body.GetComponentsInChildren<PartMail>();
        }

        for (int i = 0; i < _mails.Length; i++)
        {
            var mail = _mails[i];
            // Rows past the mail count are hidden. The first inboxCount rows take inbox items, and
            // the next rows take requests offset by inboxCount.
            mail.IsVisible = i < allCount;

            if (i < inboxCount)
            {
                _mails[i].InitInboxItem(MailService.ActualMail.Inbox[i]);
            }
            else if (i < allCount)
            {
                _mails[i].InitRequestItem(MailService.ActualMail.Requests[i - inboxCount]);
            }
        }

        _grid.Reposition();
    }

    void Deactivate(bool deactivateAllInbox)
    {
        // Stays true unless a visible, still active row of the other kind is found.
        var isLast = true;

        for (int i = 0; i < _mails.Length; i++)
        {
            var mail = _mails[i];
            if (!mail.IsVisible || mail.IsDeactive)
            {
                continue;
            }

            // For example, AcceptAll passes true, so inbox rows are deactivated and any remaining
            // request row keeps the popup open.
            if (mail.IsInboxItem == deactivateAllInbox)
            {
                mail.IsDeactive = true;
            }
            else
            {
                isLast = false;
            }
        }

        if (isLast)
        {
            Manager.HideWidget<PopupMail>();
        }
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupMail>();
                break;
            case "SendAll":
                MailService.FlushAllRequests();
                Deactivate(false);
                break;
            case "AcceptAll":
                MailService.AcceptAllInboxItems();
                Deactivate(true);
                break;
        }
    }

    #endregion
}
