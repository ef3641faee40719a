namespace SolriNix.Flowwer.SDK;

/// <summary>
/// The placement of a custom field in the UI.
/// </summary>
public enum VerticalPlacement
{
	/// <summary>
	/// In the upper part of the editable fields.
	/// </summary>
	Top = 0,

	/// <summary>
	/// In the lower part of the editable fields.
	/// </summary>
	Bottom = 1
}

public static class VerticalPlacementExtensions
{
	public static VerticalPlacement GetOpposite(this VerticalPlacement placement) => placement switch
	{
		VerticalPlacement.Top => VerticalPlacement.Bottom,
		VerticalPlacement.Bottom => VerticalPlacement.Top,
		_ => throw new ArgumentOutOfRangeException(nameof(placement), placement, "Unexpected value!"),
	};
}
