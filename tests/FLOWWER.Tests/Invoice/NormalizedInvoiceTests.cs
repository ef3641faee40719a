/*
 * Checks invoice arithmetic on a three-line invoice with two tax rates: line amounts, per-rate
 * totals, splits within one line, split groups per tax rate, and a JSON save and load round trip.
 * Each test builds a fresh invoice from TwoRateInvoice. CalculateTotals is called before any total
 * or split group is read.
 */
using System.Text;
using SolriNix.GALRERA.NormalizedInvoice;

namespace FLOWWER.Tests.Invoice;

public class NormalizedInvoiceTests
{
    /// <summary>
    /// Paper and Pen share 19% and Book is at 7%, so the totals fall into two rate groups. The
    /// prepaid 10 is taken off only the payable amount.
    /// </summary>
    private static NormalizedInvoiceData TwoRateInvoice() => new()
    {
        InvoiceLines =
        [
            new NormalizedInvoiceLine("Paper", null, 19m, 2m, 50.025m),
            new NormalizedInvoiceLine("Book", null, 7m, 1m, 20m),
            new NormalizedInvoiceLine("Pen", null, 19m, 3m, 1m),
        ],
        TotalPrepaidAmount = 10m,
    };

    [Fact]
    public void TotalsAreSummedPerTaxRate()
    {
        var invoice = TwoRateInvoice();

        invoice.CalculateTotals();

        // Keying by rate keeps the asserts independent of the order of TotalTaxes.
        var taxes = invoice.TotalTaxes.ToDictionary(t => t.TaxPercentValue);
        // The 19% basis is Paper 2 × 50.025 = 100.05 plus Pen 3 × 1 = 3. Its tax, 19% of 103.05 =
        // 19.5795, rounds to 19.58, and 7% of Book's 20 gives 1.40.
        Assert.Equal(103.05m, taxes[19m].TaxBasisValue);
        Assert.Equal(19.58m, taxes[19m].TaxAmountValue);
        Assert.Equal(1.40m, taxes[7m].TaxAmountValue);
        Assert.Equal(123.05m, invoice.TaxExclusiveAmount);
        Assert.Equal(20.98m, invoice.TotalTaxAmount);
        // 123.05 net plus 20.98 tax gives 144.03, and subtracting the 10 prepaid leaves 134.03
        // payable.
        Assert.Equal(144.03m, invoice.TaxInclusiveAmount);
        Assert.Equal(134.03m, invoice.PayableAmount);
    }

    [Fact]
    public void LineAmountsAreCalculatedUntilOverriddenAndResetOnRequest()
    {
        var line = new NormalizedInvoiceLine("Item", null, 19m, 3m, 1.255m);
        var fromTax = new NormalizedInvoiceLine(new NormalizedTax(7m, 100m));

        // 3 × 1.255 = 3.765 is expected as 3.77, so the midpoint rounds up. 19% of that is 0.72,
        // and the total is 4.49.
        Assert.Equal(3.77m, line.LineExtensionAmount);
        Assert.Equal(0.72m, line.TaxAmount);
        Assert.Equal(4.49m, line.LineTotalAmount);
        // Set values replace the calculated ones, and the total then sums them: 10 + 5 = 15.
        line.LineExtensionAmount = 10m;
        line.TaxAmount = 5m;
        Assert.Equal(15m, line.LineTotalAmount);
        // Tax is recalculated from the extension amount that is still set to 10, giving 1.90. Only
        // afterwards is the extension reset to 3.77.
        line.AutoCalculateTaxAmount();
        Assert.Equal(1.90m, line.TaxAmount);
        line.AutoCalculateLineExtensionAmount();
        Assert.Equal(3.77m, line.LineExtensionAmount);
        Assert.Equal(NormalizedUnitCode.C62, line.UnitCode);
        // A line built from a tax of 7 on a basis of 100 takes those two values as its amounts.
        Assert.Equal(7m, fromTax.TaxAmount);
        Assert.Equal(100m, fromTax.LineExtensionAmount);
    }

    [Fact]
    public void SplitsAndSplitGroups()
    {
        var invoice = TwoRateInvoice();
        invoice.CalculateTotals();
        var line = invoice.InvoiceLines[1];
        line.AddNewNormalizedSplit("Books", 50, s => s.SetCostCenter("100", "Library").SetAccount("4400").SetBookingCode("B").SetCostCenter2("x"));
        line.AddNewNormalizedSplit(null, 50);
        // Split 0 gets net 5 and gross 5.35, which is 5 at 7%. Split 1 keeps its 50 share.
        line.Splits[0].NetValue = 5m;
        line.Splits[0].GrossValue = 5.35m;
        line.Splits[1].ClearAccount().ClearBookingCode().ClearCostCenter().ClearCostCenter2();

        // Percents are recomputed from the values: 5 of the 20 net gives 25, while split 1 stays
        // at 50.
        invoice.CalculateAllLineSplitPercents();
        var changed = invoice.InitializeOrSanitizeSplitGroupsFromTaxes();
        var again = invoice.InitializeOrSanitizeSplitGroupsFromTaxes();
        var imported = new StandaloneSplitGroup { TaxPercent = 7m };
#pragma warning disable CS0618
        imported.ObsoleteValueForImport = 0.50m;
#pragma warning restore CS0618

        Assert.Equal(new IdWithOptionalName("100", "Library"), line.Splits[0].CostCenter);
        // A null group name is stored as EmptyGroupName.
        Assert.Equal(NormalizedSplit.EmptyGroupName, line.Splits[1].GroupName);
        // Split 1's gross is its 50% of the line's 21.40.
        Assert.Equal(10.7m, line.Splits[1].GrossValue);
        Assert.Equal(25.0, line.Splits[0].ValuePercent, 6);
        Assert.Equal(50.0, line.Splits[1].ValuePercent, 6);
        Assert.True(changed);
        // The first sanitize call reports a change and the second does not, so repeating the call
        // changes nothing.
        Assert.False(again);
        // Each group's gross is its net plus that rate's tax, for example 103.05 + 19.58 = 122.63.
        Assert.Equal([(19m, 103.05m, 122.63m), (7m, 20m, 21.40m)], invoice.SplitGroups.Select(g => (g.TaxPercent, g.NetValue, g.GrossValue)));
        // 0.50 at 7% is 0.535, which is expected as 0.54.
        Assert.Equal(0.54m, imported.GrossValue);
        // Id and name are trimmed. A blank id gives null, and a blank name leaves only the id.
        Assert.Equal(new IdWithOptionalName("7", "Seven"), IdWithOptionalName.TryCreate(" 7 ", " Seven "));
        Assert.Null(IdWithOptionalName.TryCreate("  "));
        Assert.Null(IdWithOptionalName.TryCreate("8", " ").Name);
    }

    [Fact]
    public void JsonPersistenceKeepsUnknownFields()
    {
        var invoice = TwoRateInvoice();
        invoice.InvoiceNo = "RE-1";
        invoice.CalculateTotals();
        // SaveToJson returns UTF-8 bytes. An unknown Extra property is spliced in before
        // InvoiceNo, which works only while that key appears in the output.
        var json = Encoding.UTF8.GetString(invoice.SaveToJson()).Replace("\"InvoiceNo\"", "\"Extra\":{\"a\":1},\"InvoiceNo\"");

        var loaded = NormalizedInvoiceData.LoadFromJson(json);
        // Saving and loading a second time checks that the unknown field survives a write, not
        // just the first read.
        var reloaded = NormalizedInvoiceData.LoadFromJson(loaded.SaveToJson());

        Assert.Equal("RE-1", reloaded.InvoiceNo);
        Assert.Equal(3, reloaded.InvoiceLines.Count);
        Assert.Equal(144.03m, reloaded.TaxInclusiveAmount);
        Assert.Contains("Extra", reloaded.ExtensionDataForSTJ.Keys);
        // Both overloads return null for null input rather than throwing.
        Assert.Null(NormalizedInvoiceData.LoadFromJson((string)null));
        Assert.Null(NormalizedInvoiceData.LoadFromJson((byte[])null));
    }
}
