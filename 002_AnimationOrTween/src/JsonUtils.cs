using System.Collections;

public static class JsonUtils
{
    /// <summary>
    /// The decoded JSON object, or an empty table when the value is not an object, so that reading
    /// a missing key gives null instead of throwing.
    /// </summary>
    public static Hashtable ForceGetHashtable(object json)
    {
        return json as Hashtable ?? new Hashtable();
    }
}
