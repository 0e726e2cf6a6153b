/*
 * Lists friends the player can ask for lives and sends those requests. Init places the inner Body
 * at the start position for the current resolution, which is also the tween's start, and creates
 * LimitInBox PartRequest rows. Show fills the rows in order from RemoteService.FriendsProfiles,
 * skips friends already in the current mail's life-request list, and stops once existing plus new
 * requests reach 200. The Request button sends the ids of the active rows through MailService,
 * asks RemoteService for new friends and hides the popup. Closing clears the rows and schedules an
 * unused-asset unload one unscaled second later.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class PopupRequest : BasePopup
{
    public const int LimitInBox = 9;

    private PartRequest[] _requests;
    private UIGrid _grid;

    protected override void Init()
    {
        base.Init();

        Transform transformBody = Body.transform.FindChild("Body");

        Vector3 vector = ConstantsForResolution.MixingStartPosition[GUIResolution.ResolutionIndex];
        transformBody.GetComponent<TweenPosition>().from = vector;
        transformBody.localPosition = vector;

        CreateGroup<PartRequest>(LimitInBox);
        CreateGroup<ScrollItemBox>(5);
        _requests = Body.GetComponentsInChildren<PartRequest>();
        _grid = _requests[0].transform.parent.GetComponent<UIGrid>();
    }

    public override void Show()
    {
        base.Show();

        bool isEmptyRequest = RemoteService.FriendsProfiles == null;

        int requestedCount = MailService.ActualMail.LifeRequestUsers.Count;
        int usefull = 0;
        int counter = 0;
        // counter walks FriendsProfiles separately from i, and each row first skips friends
        // already requested. With profiles A, B, C and B already requested, row 0 gets A, row 1
        // skips B and gets C, and row 2 goes inactive.
        for (int i = 0; i < _requests.Length; i++)
        {
            var partRequest = _requests[i];

            if (MailService.IsMailAvailable && !isEmptyRequest)
            {
                while (counter < RemoteService.FriendsProfiles.Length && MailService.ActualMail.LifeRequestUsers.Contains(RemoteService.FriendsProfiles[counter].Id))
                {
                    counter++;
                }
            }

            // The 200 cap counts requests already in the mail plus rows filled in this pass.
            if (isEmptyRequest || counter >= RemoteService.FriendsProfiles.Length || requestedCount + usefull >= 200)
            {
                partRequest.IsActive = false;
            }
            else
            {
                partRequest.IsActive = true;
                partRequest.UserInfo = RemoteService.FriendsProfiles[counter];
                usefull++;
                counter++;
            }
        }

        _grid.Reposition();
        // The message label appears only when no row was filled.
        Labels["Message"].gameObject.SetActive(usefull == 0);
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("requestPopupName");
        Labels["BtnLabel"].text = Translator.Translate("requestBtnRequest");
        Labels["Message"].text = Translator.Translate("requestMessage");
    }

    protected override void Close()
    {
        foreach (var partRequest in _requests)
        {
            partRequest.Clear();
        }

        TaskManager.Instance.AddTask(new RunActionTask(() =>
        {
            Resources.UnloadUnusedAssets();
        }), 1f, null, TaskManager.TimeoutMode.Unscaled);

        base.Close();
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupRequest>();
                break;
            case "Request":
                {
                    // When no active row has an id, nothing is sent and the popup stays open.
                    if (!SendRequests()) break;
                    RemoteService.RequestNewFriends();
                    Manager.HideWidget<PopupRequest>();
                    break;
                }
        }
    }

    private bool SendRequests()
    {
        var loginList = new List<string>();

        if (_requests == null)
        {
            return false;
        }

        foreach (var partRequest in _requests)
        {
            if (partRequest != null && partRequest.IsActive && partRequest.UserInfo != null && partRequest.UserInfo.Id != null)
            {
                loginList.Add(partRequest.UserInfo.Id);
            }
        }

        if (loginList.Count == 0)
        {
            return false;
        }

        MailService.RequestLife(
            loginList,
            strings =>
            {
            }, () =>
            {
            });

        return true;
    }
}
