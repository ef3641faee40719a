using System;
using System.Collections.Generic;
using SolriNix.FrameworkExtensions;

namespace SolriNix.GALRERA.NormalizedInvoice;

public static class NormalizedSplitHelpers
{
  /// <summary>
  /// Aufteilung erstellen und der Position hinzufügen, alle Aufteilungsdaten sind immer in der Position
  /// </summary>
  /// <param name="line"></param>
  /// <param name="groupName">Kostenstelle, Kontonummer, bzw. nicht anwendbar</param>
  /// <param name="percentOfValue">Prozentanteil am Wert der Position</param>
  /// <param name="customizer"></param>
  /// <returns></returns>
  public static NormalizedInvoiceLine AddNewNormalizedSplit(this NormalizedInvoiceLine line, string groupName, double percentOfValue, Action<NormalizedSplit> customizer = null)
  {
    // Computed in double, so the amounts are not rounded to cents. Example: 50 % of net 100.00 and
    // total 119.00 gives 50 and 59.5.
    var split = new NormalizedSplit(
      (decimal)((double)line.LineExtensionAmount * percentOfValue / 100),
      (decimal)((double)line.LineTotalAmount * percentOfValue / 100),
      groupName) {
      ValuePercent = percentOfValue
    };
    // Runs before the split is added, so the customizer can change any field first.
    customizer?.Invoke(split);

    (line.Splits ??= new List<NormalizedSplit>()).Add(split);
    return line;
  }

  /// <summary>
  /// Setter function to inline in fluent API
  /// </summary>
  /// <param name="split"></param>
  /// <param name="id"></param>
  /// <param name="optionalName"></param>
  /// <returns></returns>
  public static NormalizedSplit SetCostCenter(this NormalizedSplit split, string id, string optionalName = null) 
  {
    // Unlike TryCreate, values are neither trimmed nor checked, so empty ids are kept.
    split.CostCenter = new IdWithOptionalName(id, optionalName);
    return split;
  }

  /// <summary>
  /// Setter function to inline in fluent API
  /// </summary>
  /// <param name="split"></param>
  /// <param name="id"></param>
  /// <param name="optionalName"></param>
  /// <returns></returns>
  public static NormalizedSplit SetCostCenter2(this NormalizedSplit split, string id, string optionalName = null) 
  {
    split.CostCenter2 = new IdWithOptionalName(id, optionalName);
    return split;
  }

  /// <summary>
  /// Setter function to inline in fluent API
  /// </summary>
  /// <param name="split"></param>
  /// <param name="id"></param>
  /// <param name="optionalName"></param>
  /// <returns></returns>
  public static NormalizedSplit SetAccount(this NormalizedSplit split, string id, string optionalName = null) 
  {
    split.Account = new IdWithOptionalName(id, optionalName);
    return split;
  }

  /// <summary>
  /// Setter function to inline in fluent API
  /// </summary>
  /// <param name="split"></param>
  /// <param name="id"></param>
  /// <param name="optionalName"></param>
  /// <returns></returns>
  public static NormalizedSplit SetBookingCode(this NormalizedSplit split, string id, string optionalName = null) 
  {
    split.BookingCode = new IdWithOptionalName(id, optionalName);
    return split;
  }

  /// <summary>
  /// Setter function to inline in fluent API
  /// </summary>
  /// <param name="split"></param>
  /// <returns></returns>
  public static NormalizedSplit ClearAccount(this NormalizedSplit split)
  {
    split.Account = null;
    return split;
  }

  /// <summary>
  /// Setter function to inline in fluent API
  /// </summary>
  /// <param name="split"></param>
  /// <returns></returns>
  public static NormalizedSplit ClearBookingCode(this NormalizedSplit split)
  {
    split.BookingCode = null;
    return split;
  }

  /// <summary>
  /// Setter function to inline in fluent API
  /// </summary>
  /// <param name="split"></param>
  /// <returns></returns>
  public static NormalizedSplit ClearCostCenter(this NormalizedSplit split)
  {
    split.CostCenter = null;
    return split;
  }

  /// <summary>
  /// Setter function to inline in fluent API
  /// </summary>
  /// <param name="split"></param>
  /// <returns></returns>
  public static NormalizedSplit ClearCostCenter2(this NormalizedSplit split)
  {
    split.CostCenter2 = null;
    return split;
  }

  /// <summary>
  /// calculate all ValuePercents of all lines.
  /// </summary>
  /// <param name="invoice"></param>
  public static void CalculateAllLineSplitPercents(this NormalizedInvoiceData invoice)
  {
    // Must run after split groups or amounts change; lines with no splits are skipped.
    foreach (var line in invoice.InvoiceLines.EmptyIfNull()) {
      line.CalculateSplitPercents();
    }
  }

  /// <summary>
  /// calculate all ValuePercents of the line's splits.
  /// </summary>
  /// <param name="line"></param>
  public static void CalculateSplitPercents(this NormalizedInvoiceLine line)
  {
    if (line.Splits == null) {
      return;
    }
    // Net and gross are weighted together. Example: line 100 net, 119 gross gives 219; a split of
    // 50 and 59.5 gets 50 %.
    var totalAmount = (double)(line.LineExtensionAmount + line.LineTotalAmount);

    foreach (var split in line.Splits) {
      // A zero line total gives 0 % to every split instead of dividing by zero.
      split.ValuePercent = totalAmount != 0 ? ((double)(split.NetValue + split.GrossValue) * 100 / totalAmount) : 0;
    }
  }
}
