using System.Collections.Generic;

namespace SolriNix.Flowwer.SDK.CustomFieldModels;

/// <summary>
/// Represents information about a custom text field, including its behavior and placement.
/// </summary>
public class TextCustomFieldInfo : CustomFieldInfoBase
{
	/// <summary>
	/// Gets or sets a value indicating whether free input values are allowed for the custom text field.
	/// </summary>
	public required bool AllowFreeInput { get; set; }
	/// <summary>
	/// Gets the list of offered values for the custom text field.
	/// </summary>
	public required List<TextCustomFieldOfferedValue> OfferedValues { get; init; }
}
