using System;
using System.Collections;

/// <summary>
/// One piece of mail on the game's server: what it is and which friend it came from.
/// </summary>
public class MailItem
{
    public readonly string Id;
    public readonly MailItemType Type;
    public readonly string SenderId;

    public MailItem(string id, MailItemType type, string senderId)
    {
        Id = id;
        Type = type;
        SenderId = senderId;
    }

    /// <summary>
    /// The server's {"id":7,"type":1,"from":"2"}.
    /// </summary>
    public static MailItem FromHashtable(Hashtable item)
    {
        return new MailItem(item["id"].ToString(), (MailItemType)Convert.ToInt32(item["type"]), item["from"].ToString());
    }
}
