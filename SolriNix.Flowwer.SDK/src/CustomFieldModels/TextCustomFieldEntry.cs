namespace SolriNix.Flowwer.SDK.CustomFieldModels;

/// <summary>
/// Represents a text custom field entry, including its value and optional offered value reference.
/// </summary>
public class TextCustomFieldEntry
{
	/// <summary>
	/// Gets the database ID of the custom field entry.
	/// </summary>
	public int DbId { get; init; }

	/// <summary>
	/// Gets or sets the value of the custom field entry.
	/// </summary>
	public string? Value { get; set; }

	/// <summary>
	/// Gets or sets the text custom field information associated with this entry.
	/// </summary>
	public required TextCustomFieldInfo Definition { get; set; }

	/// <summary>
	/// Gets or sets a reference to an offered value for the custom field entry, if applicable.
	/// </summary>
	public TextCustomFieldOfferedValue? ValueRef { get; set; }
}
