using System.Collections.Generic;

namespace SolriNix.GALRERA.NormalizedInvoice;

/// <summary>
/// Invoice party used for both supplier and customer.
/// </summary>
public class NormalizedInvoiceParty
{
  public long? AccountingNumber { get; set; }

  /// <summary>
  /// BT-29 Seller identifier (unsere KundenNo)
  /// </summary>
  public string Id { get; set; }

  /// <summary>
  /// Optional global identifier as a pair of strings.
  /// </summary>
  public KeyValuePair<string, string>? GlobalId { get; set; }

  /// <summary>
  /// BT-27 oder BT-44 Seller name (unser DebitorenName) bzw. Anzeigename für Buyer-Reference = AccountNr
  /// </summary>
  public string Name { get; set; }

  public string ContactName { get; set; }

  public string ContactTelephone { get; set; }

  public string ContactTelefax { get; set; }

  public string ContactElectronicMail { get; set; }

  public string City { get; set; }

  public string CountryId { get; set; }

  public string Postcode { get; set; }

  public string Street { get; set; }

  public NormalizedTaxRegistration TaxRegistration { get; set; }
}
