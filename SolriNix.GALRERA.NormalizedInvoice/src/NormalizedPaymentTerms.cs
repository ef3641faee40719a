using System;

namespace SolriNix.GALRERA.NormalizedInvoice;

/// <summary>
/// Payment terms; every value is optional.
/// </summary>
public class NormalizedPaymentTerms
{
  /// <summary>
  /// Fälligkeitsdatum
  /// </summary>
  public DateTime? DueDate { get; set; }

  /// <summary>
  /// Ende der Skontofrist
  /// </summary>
  public DateTime? DiscountPeriodEnd { get; set; }

  /// <summary>
  /// Skontobetrag, direkt für Banküberweisungssoftware verfügbar.
  /// </summary>
  public decimal? DiscountAmount { get; set; }

  /// <summary>
  /// Skontosatz
  /// </summary>
  public decimal? DiscountRate { get; set; }

  /// <summary>
  /// Negotiation Conditions (Skontotabelle wird hier untergebracht beim Vendor)
  /// </summary>
  public string Notes { get; set; }
}
