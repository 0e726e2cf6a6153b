using UnityEngine;

/// <summary>
/// Gives the text for a key in the device's language, read by LanguageXmlReader.
/// </summary>
public static class Translator
{
	public static void Init()
	{
		LanguageXmlReader.Instance.Read(Application.systemLanguage);
		EventsBus.Publish(new LanguageChangeEvent());
	}

	public static bool IsRussian
	{
		get { return LanguageXmlReader.Instance.GetLang(Application.systemLanguage) == SystemLanguage.Russian; }
	}

	/// <summary>
	/// A key with no text, or a call before Init, gives the key itself.
	/// </summary>
	public static string Translate(string key)
	{
		string text;
		var data = LanguageXmlReader.Instance.Data;
		return data != null && data.TryGetValue(key, out text) ? text : key;
	}
}
