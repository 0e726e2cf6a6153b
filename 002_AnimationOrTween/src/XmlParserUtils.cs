/*
 * Builds XmlReaders from a Resources text asset or an external path, and reads float attributes.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Globalization;

public static class XmlParserUtils
{
    public static XmlReader CreateReader(string filePath, ContentLocation location)
    {
        switch (location)
        {
            // Any value other than External, including unknown ones, reads the file as a TextAsset
            // from Resources.
            case ContentLocation.Resources:
            default:
                {
                    var text = (TextAsset) Resources.Load(filePath);
                    if (text == null)
                    {
                        Debug.LogError("Can't load local resource from " + filePath);
                    }
                    return XmlReader.Create(new StringReader(text.text));
                }
            case ContentLocation.External:
                return XmlReader.Create(filePath);
        }
    }

    public static void TryGetFloatValue(XmlReader reader, string attribute, out float value)
    {
        var str = reader[attribute];
        // A missing attribute yields -1. A present one is parsed with the invariant culture, so
        // "2.5" reads as 2.5 under any locale.
        value = str != null ? (float) double.Parse(str, CultureInfo.InvariantCulture) : -1;
    }
}
