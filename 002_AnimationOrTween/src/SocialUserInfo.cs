/// <summary>
/// Plain profile record built from network data. The constructor turns null photo and name values
/// into empty strings but keeps Id as given. GetActualPhoto prefers the small photo and falls back
/// to the big one. Name joins first and last name with a space, so two empty names give " ".
/// EmptyPlayerProfile builds a new placeholder each time, with the translated "player" text as its
/// first name.
/// </summary>
public class SocialUserInfo
{
    public string Id;
    public string PhotoBig;
    public string PhotoSmall;
    public string FirstName;
    public string LastName;

    public SocialUserInfo(string id, string photoBig, string photoSmall, string firstName, string lastName)
    {
        Id = id;
        PhotoBig = photoBig ?? string.Empty;
        PhotoSmall = photoSmall ?? string.Empty;
        FirstName = firstName ?? string.Empty;
        LastName = lastName ?? string.Empty;
    }

    public string GetActualPhoto
    {
        get { return string.IsNullOrEmpty(PhotoSmall) ? PhotoBig : PhotoSmall; }
    }

    public string Name
    {
        get
        {
            return FirstName + " " + LastName;
        }
    }

    public override string ToString()
    {
        return "Id:" + Id + ";FirstName:" + FirstName + ";LastName:" + LastName + ";PhotoBig:" + PhotoBig + ";PhotoSmall:" + PhotoSmall;
    }

    public static SocialUserInfo EmptyPlayerProfile
    {
        get { return new SocialUserInfo(string.Empty, string.Empty, string.Empty, Translator.Translate("player"), string.Empty); }
    }
}
