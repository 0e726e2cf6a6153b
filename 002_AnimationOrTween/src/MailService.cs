using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's mail on the game's server: asking friends for lives, sending lives to the friends
/// who asked, and accepting what friends sent. UpdateMailAction runs whenever the mail changed.
/// </summary>
public static class MailService
{
    public static event Action UpdateMailAction;

    public static MailBox ActualMail { get; private set; }

    public static bool IsMailAvailable
    {
        get { return ActualMail != null && SocialNetwork.Get.IsLoggedIn; }
    }

    /// <summary>
    /// Loads the mail from the server; onComplete runs at the end, whether or not it came. The
    /// day's bonus goes to the string queue, for GUIStarter to show at the next start.
    /// </summary>
    public static void UpdateMail(Action onComplete = null)
    {
        new ServerRequest("mail", "get", null, answer =>
        {
            ActualMail = new MailBox(answer);
            foreach (var bonus in ActualMail.Inbox.Where(item => item.Type == MailItemType.DailyBonus))
                GameDbController.Instance.PushString(DailyBonuses.BonusesByDay[bonus.Day].ToString());
            ActualMail.Inbox.RemoveAll(item => item.Type == MailItemType.DailyBonus);
            OnMailUpdated();
            if (onComplete != null)
                onComplete();
        }, onComplete).Execute();
    }

    /// <summary>
    /// Asks the friends for a life through the server, and tells each of them through the social
    /// network. onSuccess gets the ids asked.
    /// </summary>
    public static void RequestLife(List<string> ids, Action<string[]> onSuccess, Action onError)
    {
        new ServerRequest("mail", "request_life", new Dictionary<string, string> { { "ids", string.Join(",", ids.ToArray()) } }, answer =>
        {
            if (ActualMail != null)
                ActualMail.SetLifeRequestUsers(answer["requested"] as System.Collections.ArrayList);
            foreach (var id in ids)
                SocialNetwork.Get.SendAppRequest(id, Translator.Translate("requestMessage"), "life", AppRequestType.Request, s => { }, error => Debug.LogWarning("App request error: " + error));
            OnMailUpdated();
            onSuccess(ids.ToArray());
        }, onError).Execute();
    }

    /// <summary>
    /// Sends a life to every friend who asked for one.
    /// </summary>
    public static void FlushAllRequests()
    {
        if (ActualMail == null || ActualMail.Requests.Count == 0)
            return;
        Send("send_life", ActualMail.Requests, "sent", sent => { });
    }

    /// <summary>
    /// Accepts everything in the inbox; each life accepted adds a life, up to the maximum.
    /// </summary>
    public static void AcceptAllInboxItems()
    {
        if (ActualMail == null || ActualMail.Inbox.Count == 0)
            return;
        Send("accept", ActualMail.Inbox, "accepted", accepted =>
        {
            var lifes = accepted.Count(item => item.Type == MailItemType.Life);
            PlayerLifes.Lifes = Mathf.Min(PlayerLifes.LifesMax, PlayerLifes.Lifes + lifes);
        });
    }

    private static void Send(string method, List<MailItem> items, string answerKey, Action<List<MailItem>> onDone)
    {
        var ids = string.Join(",", items.Select(item => item.Id).ToArray());
        new ServerRequest("mail", method, new Dictionary<string, string> { { "ids", ids } }, answer =>
        {
            var done = MailBox.Parse(answer[answerKey] as System.Collections.ArrayList);
            items.RemoveAll(item => done.Any(d => d.Id == item.Id));
            onDone(done);
            OnMailUpdated();
        }, () => Debug.LogWarning("Mail " + method + " failed")).Execute();
    }

    private static void OnMailUpdated()
    {
        if (UpdateMailAction != null)
            UpdateMailAction();
    }
}
