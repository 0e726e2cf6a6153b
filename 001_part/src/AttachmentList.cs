/*
 * Collects attachments in the order they are added and turns them into one comma-joined string.
 * VKBridge.PostToWall adds a URL, and VKUnity.WallPost sends the joined text as its attachments
 * value. For example, adding the URLs "a" and then "b" gives "a,b".
 */
using System.Collections.Generic;
using System.Linq;

public class AttachmentList
{

    private List<Attachment> attachments = new List<Attachment>();


    public AttachmentList Add(AttachmentType aType, string ownerID, string mediaID)
    {
        attachments.Add(new Attachment(aType, ownerID, mediaID));
        // Returning the same list lets Add calls be chained.
        return this;

    }
    public AttachmentList Add(string URL)
    {
        attachments.Add(new Attachment(URL));
        return this;
    }

    public string ToString()
    {
        // An empty list gives an empty string.
        return string.Join(",", attachments.Select(p => p.ToString()).ToArray());
    }
}


public class Attachment
{
    public AttachmentType Type;
    public string OwnerID;
    public string MediaID;

    public Attachment(AttachmentType aType, string ownerID, string mediaID)
    {
        Type = aType;
        OwnerID = ownerID;
        MediaID = mediaID;
    }

    public Attachment(string URL)
    {
        // OwnerID stays null for a URL attachment, and ToString never reads it in that case.
        Type = AttachmentType.url;
        MediaID = URL;
    }

    public string ToString()
    {
        // A URL is sent as it is; anything else becomes type and owner id, then '_' and the media id.
        return Type == AttachmentType.url ? MediaID : Type + OwnerID + "_" + MediaID;
    }
}
