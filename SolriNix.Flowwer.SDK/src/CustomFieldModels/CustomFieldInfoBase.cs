namespace SolriNix.Flowwer.SDK.CustomFieldModels;

/// <summary>
/// Base class for all custom field definition classes.
/// </summary>
public abstract class CustomFieldInfoBase : CustomFieldKeyInfo
{
	/// <summary>
	/// Gets or sets a value indicating whether multiple values are allowed for the custom field.
	/// </summary>
	public required bool AllowMultiValue { get; set; }

	/// <summary>
	/// Gets or sets the placement of the custom field in the invoice view.
	/// </summary>
	public required VerticalPlacement Placement { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether the custom field is shown in tile view.
	/// </summary>
	public required bool ShowOnTiles { get; set; }

	/// <summary>
	/// Gets or sets the display order of the custom field.
	/// </summary>
	public required int DisplayOrder { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether the field should not be offered to users for usage. An existing usage in a properties set will be reflected in the properties dictionary though.
	/// </summary>
	public bool DisallowUsage { get; set; }
}
