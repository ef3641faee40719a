using System;

namespace SolriNix.GALRERA.NormalizedInvoice;

/// <summary>
/// Steuerarten 'S = Standard Höchstsatz', 'Z = Standard 0 %', 'K = Doppelbesteuerung, 'E= steuerfrei'
/// https://www.gs1-germany.de/sites/default/files/u32/4._handelsprozesse_strukturiert.pdf
/// </summary>
public class NormalizedTax
{
  /// <summary>
  /// Währungszusatz
  /// </summary>
  public string TaxAmountCurrencyId { get; set; } = NormalizedInvoiceData.DefaultCurrencyCode;
  
  /// <summary>
  /// Tax amount is set here at once, rounded to two places.
  /// </summary>
  public NormalizedTax(decimal taxPercentValue, decimal taxBasisValue)
  {
    TaxPercentValue = taxPercentValue;
    TaxBasisValue = taxBasisValue;
    CalculateTaxAmount(true);
  }

  public NormalizedTax()
  {
  }

  /// <summary>
  /// Steuerbetrag, automatisch errechnet
  /// </summary>
  public decimal TaxAmountValue { get; set; }

  /// <summary>
  /// Basisbetrag
  /// </summary>
  public decimal TaxBasisValue { get; set; }

  /// <summary>
  /// Steuerprozentsatz
  /// </summary>
  public decimal TaxPercentValue { get; set; }

  /// <summary>
  /// Hardcoded AFAIK in ZF-Norm Cultures Schemaname = VAT
  /// </summary>
  public string TaxSchemeId { get; set; }

  /// <summary>
  /// Code für die Begründung einer Steuerbefreiung oder eines Steuersatzes von 0
  /// 
  /// AE, E, S, Z oder O
  /// 
  /// Es müssen alle entsprechenden Codes aufgeführt werden, die im Einklang mit dem 
  /// Steuercode in der Rechnungspositionszeile sind.
  /// </summary>
  public string TaxExemptionReason { get; set; }
  
  /// <summary>
  /// Rounds away from zero, e.g. 7 % of 0.50 gives 0.035, which becomes 0.04. It only stores the
  /// result when setValue is true.
  /// </summary>
  public decimal CalculateTaxAmount(bool setValue = false, int decimals = 2)
  {
    var taxAmountValue = decimal.Round(TaxPercentValue * TaxBasisValue / 100, decimals, MidpointRounding.AwayFromZero);
    if (setValue) {
      TaxAmountValue = taxAmountValue;
    }

    return taxAmountValue;
  }
}
