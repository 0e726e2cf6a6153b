/// <summary>
/// Resource path constants; LanguageXmlPath ends with a slash, TutorXMLPath does not.
/// </summary>
public static class PathXML
{
	public  const string TutorXMLPath = "Xml/Tutors";
	public const string LanguageXmlPath = "Xml/Language/";
}
