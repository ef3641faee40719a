namespace SolriNix.GALRERA.NormalizedInvoice;

/// <summary>
/// Umsatzsteuerliche Registrierung
/// </summary>
public class NormalizedTaxRegistration
{
  /// <summary>
  /// Steuernummer Seller tax identifier (der unseres Unternehmens an uns)
  /// Buyer tax registration identifier (der unserer Firma)
  /// </summary>
  public string FC { get; set; }

  /// <summary>
  /// USt-IdNr Seller VAT identifier (der unseres Unternehmens an uns)
  /// Buyer VAT identifier (der unserer Firma)
  /// 
  /// C element “VAT” and it SHALL, if provided, contain the VAT identification number of the supplier or receiver, as appropriate.
  /// </summary>
  public string VA { get; set; }
}
