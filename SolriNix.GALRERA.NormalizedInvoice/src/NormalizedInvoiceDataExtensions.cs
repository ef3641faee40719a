using System;
using System.Collections.Generic;
using System.Linq;
using SolriNix.FrameworkExtensions.GenericCollections;

namespace SolriNix.GALRERA.NormalizedInvoice;

/// <summary>
/// Keeps the cost split groups consistent with the per-rate taxes.
/// </summary>
public static class NormalizedInvoiceDataExtensions
{
  /// <summary>
  /// <para>
  /// Prüft die zusammengefasst vorgesehenen Steuerpositionen in den Rechnungsdetails gegen die zerlegten Steuerpositionen (SplitGroups) und fügt 
  /// für Steuersätze ohne vorhandene SplitGroup jeweils automatisch eine neue Standard-SplitGroup 'Wareneingang' ein. 
  /// </para>
  /// <para>
  /// Anschließend muss wie immer CalculateAllLineSplitPercents aufgerufen werden.
  /// </para>
  /// </summary>
  /// <param name="self"></param>
  /// <returns>True wenn eine SplitGroup hinzugefügt wurde.</returns>
  public static bool InitializeOrSanitizeSplitGroupsFromTaxes(this NormalizedInvoiceData self) {
    self.SplitGroups ??= new List<StandaloneSplitGroup>();
    self.TotalTaxes ??= new List<NormalizedTax>();

    // Rates are matched by exact decimal equality, so 19 and 19.00 fall into the same group.
    var groupsPerTax = self.SplitGroups.ToLookup(g => g.TaxPercent);
    var totalTaxByPercent = self.TotalTaxes.ToLookup(t => t.TaxPercentValue);

    var changed = false;
    foreach (var totalTaxGroup in totalTaxByPercent)
    {
      var taxRate = totalTaxGroup.Key;
      // Several tax entries with the same rate are summed into one basis.
      var taxBasis = totalTaxGroup.Sum(t => t.TaxBasisValue);
      // Rates with a zero basis get no default group.
      if (taxBasis == 0) {
        continue;
      }

      var existingGroups = groupsPerTax[taxRate].TryCastAsReadOnlyCollectionOrToList();

      // Only rates without any group get one; existing groups are never resized to fit the basis.
      if (existingGroups.Count == 0) {
        // Für Steuersätze ohne vorhandene Splitgruppe wird eine Standard-Splitgruppe
        // über den gesamten Basisbetrag angelegt.

        var group = new StandaloneSplitGroup {
          GroupName = "Wareneingang",
          TaxPercent = taxRate,
          NetValue = taxBasis,
          GrossValue = Math.Round(taxBasis + (taxBasis * taxRate / 100m), 2), 
        };
        self.SplitGroups.Add(group);
        changed = true;
      }
    }

    return changed;
  }
}
