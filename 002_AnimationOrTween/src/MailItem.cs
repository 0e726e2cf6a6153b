using System;
using System.Collections;

/// <summary>
/// One piece of mail on the game's server: what it is and which friend it came from; a daily
/// bonus also carries its day.
/// </summary>
public class MailItem
{
    public readonly string Id;
    public readonly MailItemType Type;
    public readonly string SenderId;
    public readonly int Day;

    public MailItem(string id, MailItemType type, string senderId, int day = 0)
    {
        Id = id;
        Type = type;
        SenderId = senderId;
        Day = day;
    }

    /// <summary>
    /// The server's {"id":7,"type":1,"from":"2"}, or {"id":8,"type":2,"from":"","day":3}.
    /// </summary>
    public static MailItem FromHashtable(Hashtable item)
    {
        return new MailItem(item["id"].ToString(), (MailItemType)Convert.ToInt32(item["type"]), item["from"].ToString(), Convert.ToInt32(item["day"]));
    }
}
