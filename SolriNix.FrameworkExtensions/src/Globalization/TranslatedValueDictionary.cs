namespace SolriNix.FrameworkExtensions.Globalization;

/// <summary>Maps a language code such as "de" to the text in that language.</summary>
public class TranslatedValueDictionary : Dictionary<string, string?>
{
}
