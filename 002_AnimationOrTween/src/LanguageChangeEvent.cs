/// <summary>
/// Published when Translator has loaded the texts of a language.
/// </summary>
public class LanguageChangeEvent : IEvent
{
}
