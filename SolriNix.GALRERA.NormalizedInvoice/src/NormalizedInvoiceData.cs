/*
 * Holds one invoice in a single shape for ZUGFeRD and XRechnung: header, parties, periods, payment
 * data, lines, split groups and totals. CalculateTotals builds the tax categories for each rate
 * and every summary amount from InvoiceLines, so it should run once the lines are final.
 * LoadFromJson and SaveToJson use System.Text.Json. Two extension-data dictionaries keep unknown
 * JSON properties, one for System.Text.Json and one for Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using SolriNix.FrameworkExtensions;
using Newtonsoft.Json.Linq;

namespace SolriNix.GALRERA.NormalizedInvoice;

/// <summary>
/// gemeinsame Datenstruktur für ZUGFeRD und XRechnung in normalisierter Form
/// </summary>
public class NormalizedInvoiceData
{
  private NormalizedInvoiceParty supplier = new NormalizedInvoiceParty();
  private List<StandaloneSplitGroup> splitGroups = new List<StandaloneSplitGroup>();

  /// <summary>
  /// Rechnungsnummer
  /// </summary>
  public string InvoiceNo { get; set; }

  /// <summary>
  /// Rechnungsdatum
  /// </summary>
  public DateTime IssueDate { get; set; }

  public NormalizedInvoiceParty Supplier
  {
    get => supplier;
    // A null assignment is replaced by an empty party, so Supplier never reads as null.
    set => supplier = value ?? new NormalizedInvoiceParty();
  }

  public NormalizedInvoiceParty Customer { get; set; }

  /// <summary>
  /// Buyer reference
  /// </summary>
  public string BuyerReference { get; set; }

  /// <summary>
  /// Leistungszeitraum
  /// </summary>
  public List<NormalizedPeriod> InvoicePeriods { get; set; }

  public string CurrencyCode { get; set; } = DefaultCurrencyCode; 
  public const string DefaultCurrencyCode = "EUR";

  /// <summary>
  /// Auftragsnummer
  /// </summary>
  public string SalesOrderId { get; set; }

  /// <summary>
  /// Bestellnummer beim Kunden
  /// </summary>
  public string OrderReferenceId { get; set; }

  public List<NormalizedPaymentMeans> PaymentMeans { get; set; }

  /// <summary>
  /// Inkl. Skontobedingungen
  /// </summary>
  public NormalizedPaymentTerms PaymentTerms { get; set; }

  public string Notes { get; set; }

  /// <summary>
  /// Additional document references e.g 'Ihr Beleg' textually unstructured text
  /// </summary>
  public string AdditionalDocumentReferences { get; set; }

  public List<NormalizedTax> TotalTaxes { get; set; } = new List<NormalizedTax>();

  public List<NormalizedInvoiceLine> InvoiceLines { get; set; }
  
  /// <summary>
  /// Gesamtbetrag der Positionen
  /// </summary>
  public decimal AllLinesTotalAmount { get; set; }

  public decimal? ChargeTotalAmount { get; set; }
  public decimal? AllowanceTotalAmount { get; set; }
  
  /// <summary>
  /// Gesamtbetrag ohne Steuern, bzw zum errechnen sämtlicher Steuerbeträge
  /// </summary>
  public decimal TaxExclusiveAmount { get; set; }
  
  /// <summary>
  /// Gesamt-Steuerbetrag
  /// </summary>
  public decimal TotalTaxAmount { get; set; }
  
  /// <summary>
  /// Gesamtbetrag inklusive Steuern
  /// </summary>
  public decimal TaxInclusiveAmount { get; set; }
  
  /// <summary>
  /// Vorauszahlungsbetrag
  /// </summary>
  public decimal? TotalPrepaidAmount { get; set; }

  /// <summary>
  /// Zu zahlender Betrag
  /// </summary>
  public decimal PayableAmount { get; set; }

  public List<StandaloneSplitGroup> SplitGroups
  {
    get => splitGroups;
    // Same null guard as Supplier, so callers can add to SplitGroups without checking it first.
    set => splitGroups = value ?? new List<StandaloneSplitGroup>();
  }

  public NormalizedInvoiceAdornment Adornment { get; set; }

  #region Convenience, not part of XRechnung

  public NormalizedInvoiceDataOrigin? DataSource { get; set; }

  /// <summary>
  /// Convenience CalculateTotals for filling all summary properties
  /// </summary>
  public void CalculateTotals()
  {
    // With null or no lines nothing is changed, and TotalTaxes and all amounts keep their previous
    // values.
    if (InvoiceLines.EmptyIfNull().Any() == false) {
      return;
    }

    // categories Steuern
    TotalTaxes.Clear();
    // Builds one tax category for each distinct rate. For example, lines of 100 and 50 at 19 and
    // one of 20 at 7 give bases of 150 and 20, with taxes of 28.50 and 1.40. Tax is rounded per
    // category, not per line.
    foreach (var lines in InvoiceLines.EmptyIfNull().GroupBy(line => line.TaxPercentValue)) {
      var taxBasis = lines.Sum(line => line.LineExtensionAmount);
      var taxCategory = new NormalizedTax(lines.Key, taxBasis) {
        TaxSchemeId = "VAT",
        TaxAmountCurrencyId = CurrencyCode
      };
      taxCategory.CalculateTaxAmount(true, 2);
      TotalTaxes.Add(taxCategory);
    }

    // Both sums read LineExtensionAmount, which falls back to quantity times price when it was not
    // set. Continuing the example, 170 net plus 29.90 tax gives 199.90, and a prepaid 50 leaves
    // 149.90 payable.
    AllLinesTotalAmount = InvoiceLines?.Sum(line => line.LineExtensionAmount) ?? 0;
    TaxExclusiveAmount = InvoiceLines?.Sum(line => line.LineExtensionAmount) ?? 0;
    TotalTaxAmount = TotalTaxes.Sum(tax => tax.TaxAmountValue);
    TaxInclusiveAmount = TaxExclusiveAmount + TotalTaxAmount;
    PayableAmount = TaxInclusiveAmount - (TotalPrepaidAmount ?? 0);
  }

  /// <summary>
  /// Each serializer fills only its own dictionary and ignores the other, so properties unknown to
  /// this class survive a load and save with either library.
  /// </summary>
  [JsonExtensionData] [Newtonsoft.Json.JsonIgnore]
  public Dictionary<string, object> ExtensionDataForSTJ { get; set; }

  [System.Text.Json.Serialization.JsonIgnore] [Newtonsoft.Json.JsonExtensionData]
  public Dictionary<string, JToken> ExtensionDataForNSJ { get; set; }

  public static NormalizedInvoiceData LoadFromJson(string normalizedInvoiceJson)
  {
    // A null string becomes the JSON literal null, so the result is null instead of an exception.
    return JsonSerializer.Deserialize<NormalizedInvoiceData>(normalizedInvoiceJson ?? "null");
  }

  public static NormalizedInvoiceData LoadFromJson(byte[] normalizedInvoiceJson)
  {
    // Null bytes give null; any other input is decoded as UTF-8 first.
    return normalizedInvoiceJson == null ? null : LoadFromJson(Encoding.UTF8.GetString(normalizedInvoiceJson));
  }

  public byte[] SaveToJson()
  {
    var json = JsonSerializer.Serialize(this);
    return Encoding.UTF8.GetBytes(json);
  }

  #endregion
}
