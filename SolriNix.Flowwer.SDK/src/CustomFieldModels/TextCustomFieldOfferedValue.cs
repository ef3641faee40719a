namespace SolriNix.Flowwer.SDK.CustomFieldModels;

/// <summary>
/// Represents an offered value for a custom field.
/// </summary>
public class TextCustomFieldOfferedValue : CustomFieldKeyInfo
{
	/// <summary>
	/// Gets or sets a value indicating whether the field should not be offered to users for usage. An existing usage in a properties set will be reflected in the properties dictionary though.
	/// </summary>
	public bool DisallowUsage { get; set; }

}
