using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The form of a request to the game's server. It keeps its fields, in the order added, so that
/// the signature can be made of them.
/// </summary>
public class RequestParams : WWWForm
{
    public readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

    public new void AddField(string fieldName, string value)
    {
        Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        base.AddField(fieldName, value);
    }
}
