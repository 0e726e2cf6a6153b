using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's mail: what friends sent (Inbox), friends asking for a life (Requests) and the
/// friends the player has asked and who have not answered yet (LifeRequestUsers).
/// </summary>
public class MailBox
{
    public readonly List<MailItem> Inbox = new List<MailItem>();
    public readonly List<MailItem> Requests = new List<MailItem>();
    public readonly List<string> LifeRequestUsers = new List<string>();

    public MailBox(Hashtable answer)
    {
        Inbox.AddRange(Parse(answer["inbox"] as ArrayList));
        Requests.AddRange(Parse(answer["requests"] as ArrayList));
        SetLifeRequestUsers(answer["requested"] as ArrayList);
    }

    public void SetLifeRequestUsers(ArrayList users)
    {
        LifeRequestUsers.Clear();
        if (users != null)
            foreach (var user in users)
                LifeRequestUsers.Add(user.ToString());
    }

    public static List<MailItem> Parse(ArrayList items)
    {
        var result = new List<MailItem>();
        if (items != null)
            foreach (Hashtable item in items)
                result.Add(MailItem.FromHashtable(item));
        return result;
    }
}
