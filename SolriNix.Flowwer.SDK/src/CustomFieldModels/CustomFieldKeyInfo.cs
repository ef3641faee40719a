using SolriNix.FrameworkExtensions;
using SolriNix.FrameworkExtensions.Globalization;
using System.Collections.Generic;
using System.Linq;

namespace SolriNix.Flowwer.SDK.CustomFieldModels;

/// <summary>
/// Base class for the definition of a generic custom field such as <see cref="TextCustomFieldInfo"/> and <see cref="TextCustomFieldOfferedValue"/>
/// </summary>
/// <remarks>
/// Can be used for a <see cref="KeyValuePair{TKey, TValue}"/> for a translated value selection.
/// </remarks>
public abstract class CustomFieldKeyInfo
{
	/// <summary>
	/// Gets the database ID of the custom field.
	/// </summary>
	public required int DbId { get; init; }

	/// <summary>
	/// Gets the text key for the custom field. Could be a GUID to identify the custom field independent on its position and default-name.
	/// </summary>
	public required string TextKey { get; init; }

	/// <summary>
	/// Gets a dictionary of translations for the custom field name, mapping language codes to names.
	/// </summary>
	public required TranslatedValueDictionary Translations { get; init; }

	/// <summary>
	/// Gets a dictionary of translations for the custom field description, mapping language codes to descriptions.
	/// </summary>
	public required TranslatedValueDictionary Descriptions { get; init; }

	/// <summary>
	/// Gets the number how often this custom field entry is referenced by properties sets. Digits such as 1 are a concrete number. Otherwise, 0 means that unknown and negative numbers means that unknown but referenced.
	/// </summary>
	public int? ReferenceCount { get; init; }

	/// <summary>
	/// Returns the name for the specified language code or a fallback value if not found.
	/// </summary>
	public string GetName(string langCode)
	{
		// Falls back in order: the requested language if it is non-empty, then the first non-empty
		// translation, then TextKey. This means a name is never null.
		return Translations.GetValueOrDefault(langCode).NullIfEmpty()
		       ?? Translations.Values.NonNullOrEmpty().FirstOrDefault()
		       ?? TextKey;
	}

	/// <summary>
	/// Returns the description for the specified language code or a fallback value if not found.
	/// </summary>
	public string? GetDescription(string langCode)
	{
		// There is no TextKey fallback here, so the result is null when no description exists.
		return Descriptions.GetValueOrDefault(langCode).NullIfEmpty()
		       ?? Descriptions.Values.NonNullOrEmpty().FirstOrDefault();
	}
}
