namespace SolriNix.GALRERA.NormalizedInvoice;

/// <summary>
/// Unit codes of UN/ECE Recommendation 20, as EN16931 uses them for invoice lines.
/// </summary>
public enum NormalizedUnitCode
{
  /// <summary>one (piece, package, ...), the EN16931 default</summary>
  C62,
}
