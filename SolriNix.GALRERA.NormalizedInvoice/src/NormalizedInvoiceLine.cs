using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Runtime.Serialization;
using SolriNix.FrameworkExtensions;

namespace SolriNix.GALRERA.NormalizedInvoice;

/// <summary>
/// GESCHAEFTSVORFALLZEILE
/// </summary>
[DataContract]
public class NormalizedInvoiceLine
{
  /// <summary>
  /// Null means the value is computed from quantity and price (or from the percentage); setting a
  /// value overrides that.
  /// </summary>
  private decimal? lineExtensionAmount;
  private decimal? taxAmount;

  /// <summary>
  /// Einzelpreis in Rechnungswährung
  /// </summary>
  [DataMember]
  public string PriceAmountCurrency { get; set; } = NormalizedInvoiceData.DefaultCurrencyCode;

  /// <summary>
  /// muss per default gleich currencyCode laut Schematron
  /// </summary>
  [DataMember]
  public string LineExtensionAmountCurrency { get; set; } = NormalizedInvoiceData.DefaultCurrencyCode;

  public NormalizedInvoiceLine()
  {
  }

  /// <summary>
  /// Creates a single line covering a whole tax entry, with the basis as the price for one unit.
  /// </summary>
  public NormalizedInvoiceLine(NormalizedTax normalizedTax) :
    this(normalizedTax.TaxPercentValue, normalizedTax.TaxBasisValue, normalizedTax.TaxAmountCurrencyId)
  {
    TaxSchemeId = normalizedTax.TaxSchemeId;
    TaxAmount = normalizedTax.TaxAmountValue;
  }

  public NormalizedInvoiceLine(decimal taxPercent, decimal priceAmount, string currencyCode = NormalizedInvoiceData.DefaultCurrencyCode)
  {
    // One unit at the given price, so the computed line amount is the price.
    const int qty = 1;
    // Kardinalwert, Menge 
    TaxPercentValue = taxPercent;
    TaxSchemeId = "VAT";
    PriceAmount = priceAmount;
    BaseUnitPrice = priceAmount;
    PriceAmountCurrency = currencyCode;
    LineExtensionAmountCurrency = currencyCode;
    UnitCode = NormalizedUnitCode.C62;
    Quantity = qty;
    UnitQuantity = qty;
  }

  public NormalizedInvoiceLine(string name, string description, decimal taxPercent, decimal quantity, decimal priceAmount, string currencyCode = NormalizedInvoiceData.DefaultCurrencyCode) :
    this(taxPercent, priceAmount, currencyCode)
  {
    Quantity = quantity;
    Name = name;
    Description = description;
  }

  /// <summary>
  /// allgemein eindeutige Id der Position
  /// 
  /// Anzeige in XML als BT-127Identifikator für den Geschäftsvorfall (Anzeigenummer Verkauf, Bestellauftragsnummer Einkauf, ...)
  /// 
  /// Links:
  /// https://www.gs1-germany.de/sites/default/files/u32/4._handelsprozesse_strukturiert.pdf
  /// https://www.teilnehmerservice.peppol.eu/Technical-documents-of-the-PEPPOL-communications/Peppol-BIS-Billing-3.0/bis/#_invoice_line
  /// </summary>
  [DataMember]
  public Guid? UniqueId { get; set; }

  /// <summary>
  /// Unternehmensspezifische mit dem Objekt verknüpfte eindeutige Bezeichnung für den Artikel
  /// </summary>
  [DataMember]
  public string ID { get; set; }

  [DataMember]
  public string Name { get; set; }

  [DataMember]
  public string Description { get; set; }

  /// <summary>
  /// Null when both parts are empty, per the NullIfEmpty flag.
  /// </summary>
  [JsonIgnore]
  public string NameAndDescription => $"{Name} {Description}".NullIfEmpty(true);

  /// <summary>
  /// Sofern nicht anders in UnitCode angegeben handelt es sich bei der Mengenangabe um einzelne Stück/Packung/..., nur bei abweichendem wert in UnitCode Menge > 1 benutzen!
  /// </summary>
  [DataMember]
  public decimal Quantity { get; set; }

  /// <summary>
  /// serialisierungssafe version of UnitCode
  /// </summary>
  [JsonPropertyName(nameof(UnitCode))]
  [Obsolete("Nur zur Serialisierung")]
  [DataMember(Name = nameof(UnitCode))]
  public string UnitCodeRaw { get; set; }

  /// <summary>
  /// Code für die Einheit des Artikels @see NormalizedUnitCode, EN16931 Defaultwert: C62 (= ein Stück/Packung/...)
  /// </summary>
  [JsonIgnore]
  public NormalizedUnitCode? UnitCode
  {
    // An unknown or misspelt code yields null instead of throwing; matching ignores case.
    get => UnitCodeRaw != null ? Enum.TryParse<NormalizedUnitCode>(UnitCodeRaw, true, out var unitCode) ? unitCode : null : null;
    set => UnitCodeRaw = value?.ToString();
  }

  /// <summary>
  /// Wieviel Einheiten werden dargestellt anhand von @see UnitCode angegeben, nur bei Wert ungleich 1 im UnitCode sinnvoll zu setzen, denn gemäß EN16931 darf der Wert nicht null oder leer sein
  /// </summary>
  [DataMember]
  public decimal? UnitQuantity { get; set; }

  [DataMember]
  public decimal? BaseUnitPrice { get; set; }

  /// <summary>
  /// Einheitspreis
  /// </summary>
  [DataMember]
  public decimal PriceAmount { get; set; }

  [DataMember]
  public string TaxSchemeId { get; set; }

  /// <summary>
  /// Steuerpflichtiger Betrag 
  /// 
  /// Hinweis: Wenn 0, dann alle Steuerbeträge ebenso = 0 
  /// </summary>
  [DataMember]
  public decimal LineExtensionAmount
  {
    // Example: quantity 3 at price 1.255 gives 3.765, rounded away from zero to 3.77.
    get => lineExtensionAmount ?? CalculatedLineExtensionAmount;
    set => lineExtensionAmount = value;
  }

  /// <summary>
  /// Automatisch errechnete Netto Zeilensumme aus Mengenanteil und Einzelpreis
  /// </summary>
  [JsonIgnore]
  public decimal CalculatedLineExtensionAmount => decimal.Round(Quantity * PriceAmount, 2, MidpointRounding.AwayFromZero);

  [DataMember]
  public decimal TaxAmount
  {
    // Uses the current LineExtensionAmount, so an overridden line amount also changes the computed
    // tax.
    get => taxAmount ?? CalculatedTaxAmount;
    set => taxAmount = value;
  }

  /// <summary>
  /// Automatisch aus Prozentsatz und LineExtensionAmount errechnete Steuersumme
  /// </summary>
  [JsonIgnore]
  public decimal CalculatedTaxAmount => decimal.Round(TaxPercentValue * LineExtensionAmount / 100m, 2, MidpointRounding.AwayFromZero);

  /// <summary>
  /// Zeilensumme inkl. USt (nicht enthalten im Standard ZUGFeRD Profil COMFORT)
  /// </summary>
  [DataMember]
  public decimal LineTotalAmount => LineExtensionAmount + TaxAmount;

  [DataMember]
  public decimal TaxPercentValue { get; set; }

  [DataMember]
  public List<NormalizedSplit> Splits { get; set; }

  /// <summary>
  /// Drops an explicit tax value so the getter computes it again.
  /// </summary>
  public NormalizedInvoiceLine AutoCalculateTaxAmount()
  {
    taxAmount = null;
    return this;
  }

  /// <summary>
  /// Drops an explicit line amount so it is recomputed from quantity and price.
  /// </summary>
  public NormalizedInvoiceLine AutoCalculateLineExtensionAmount()
  {
    lineExtensionAmount = null;
    return this;
  }
}
