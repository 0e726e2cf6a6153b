using System.Globalization;
using System.Xml;

public static class XmlUtil
{
	/// <summary>
	/// The attribute as a number, or the default when the element has no such attribute.
	/// </summary>
	public static int GetInt(XmlReader reader, string attribute, int defaultValue)
	{
		var value = reader[attribute];
		return value != null ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
	}

	public static float GetFloat(XmlReader reader, string attribute, float defaultValue)
	{
		var value = reader[attribute];
		return value != null ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
	}
}
