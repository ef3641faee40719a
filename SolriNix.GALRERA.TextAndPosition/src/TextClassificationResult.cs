/*
 * Pairs a classification type with its parsed value, that value's string form, and the words it
 * came from. The constructor rejects a null value or a null words array, but accepts a null
 * string.
 */
using System.Text.Json.Serialization;

namespace SolriNix.GALRERA.TextAndPosition;

public class TextClassificationResult
{
    public TextClassificationResult(TextClassificationType type, object value, string valueAsString, WordWithPosition[] words)
    {
        Type = type;
        Value = value ?? throw new ArgumentNullException(nameof(value));
        ValueAsString = valueAsString;
        Words = words ?? throw new ArgumentNullException(nameof(words));
    }
	
	public TextClassificationType Type { get; }
	public object Value { get; }
	public string ValueAsString { get; }

	public WordWithPosition[] Words { get; }

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public bool IsMultiWordResult => Words.Length > 1;
}
