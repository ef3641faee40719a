/*
 * Tests the invoice SDK model. A normalized invoice is edited through the DocumentField indexer
 * and read back through its read-only interface. Further checks cover payment-state rules for paid
 * and dunning, business-day date arithmetic, equality of user keys and identities, and fallback of
 * custom field names across languages. Payment and TextField are minimal implementations that
 * supply the inputs these checks need.
 */
using SolriNix.Flowwer.SDK;
using SolriNix.Flowwer.SDK.CustomFieldModels;
using SolriNix.Flowwer.SDK.RuleModels;
using SolriNix.FrameworkExtensions.Globalization;
using SolriNix.GALRERA.Flowwer;

namespace FLOWWER.Tests.Invoice;

public class FlowwerSdkTests
{
    private sealed class Payment : IDocumentPropertiesReadOnlyForPayment
    {
        public DateTime? PaidAt { get; init; }
        public PaymentState PaymentState { get; init; }
        public string? PaymentMethod { get; init; }
        public bool IsDunning { get; init; }
        public bool IsOnHold { get; init; }
    }

    private sealed class TextField : CustomFieldKeyInfo
    {
    }

    [Fact]
    public void InvoiceFieldsAreEditedByDocumentField()
    {
        var invoice = new NormalizedFlowwerInvoice();
        IEditableDocumentPropertiesReadOnly read = invoice;

        // Indexer writes are checked against each field's type; a value of the wrong type throws,
        // as shown below.
        invoice[DocumentField.InvoiceNumber] = "RE-7";
        invoice[DocumentField.Iban] = "DE00";
        invoice[DocumentField.SupplierVATId] = "DE123";
        // Dates are normalized to noon UTC on the same calendar day, whatever time is passed in.
        invoice[DocumentField.DueDate] = new DateTime(2024, 3, 1, 8, 0, 0);
        invoice[DocumentField.ServiceDate] = new DateTime(2024, 2, 1);
        // Total is stored at money scale, so 119.001 becomes 119.00.
        invoice[DocumentField.Total] = 119.001m;
        // With net 100 and gross 119, the total tax comes out as 19, and the tax percent as 19 of
        // 100, which is 19.
        invoice.SetFlowwerTotalWithoutTax(100m);

        Assert.Equal("RE-7", invoice[DocumentField.InvoiceNumber]);
        Assert.Equal("DE00", read.Iban);
        Assert.Equal("DE123", read.SupplierVATId);
        Assert.Equal(new DateTime(2024, 3, 1, 12, 0, 0, DateTimeKind.Utc), read.DueDate);
        Assert.Equal(new DateTime(2024, 2, 1, 12, 0, 0, DateTimeKind.Utc), invoice[DocumentField.ServiceDate]);
        // ServiceDate is read from InvoicePeriods; an empty list gives null.
        Assert.Null(new NormalizedFlowwerInvoice { InvoicePeriods = [] }[DocumentField.ServiceDate]);
        Assert.Equal(119.00m, read.Total);
        Assert.Equal(19.00m, invoice[DocumentField.TotalTax]);
        Assert.Equal(19.0m, invoice.TryCalculateTaxPercentFromNetGrossDifference());
        // Without a total, the tax percent cannot be computed and comes back null.
        invoice.SetFlowwerTotal(null);
        Assert.Null(read.Total);
        Assert.Null(invoice.TryCalculateTaxPercentFromNetGrossDifference());
        Assert.Single(invoice.PaymentMeans);
        Assert.Throws<ArgumentOutOfRangeException>(() => invoice[DocumentField.Total] = "text");
        Assert.Throws<ArgumentOutOfRangeException>(() => invoice[DocumentField.InvoiceNumber] = 5);
        // The second indexer argument turns the error for an unknown field into a null result.
        Assert.Null(invoice[(DocumentField)999, true]);
        Assert.Throws<ArgumentOutOfRangeException>(() => invoice[(DocumentField)999]);
    }

    [Fact]
    public void PaymentStateDecidesPaidAndDunning()
    {
        // Among the states checked, only Transferred counts as paid; ToBePaid and Open do not.
        Assert.True(new Payment { PaymentState = PaymentState.Transferred }.GetIsPaid());
        Assert.False(new Payment { PaymentState = PaymentState.ToBePaid }.GetIsPaid());
        Assert.False(new Payment { PaymentState = PaymentState.Open }.GetIsPaid());
        Assert.True(new Payment { PaymentState = PaymentState.ToBePaid, IsDunning = true }.GetIsDunning());
        // Dunning needs the flag, an unpaid state and no hold.
        Assert.False(new Payment { PaymentState = PaymentState.ToBePaid, IsDunning = true, IsOnHold = true }.GetIsDunning());
        Assert.False(new Payment { PaymentState = PaymentState.Paid, IsDunning = true }.GetIsDunning());
    }

    [Fact]
    public void BusinessDaysSkipWeekends()
    {
        var friday = new DateTime(2024, 3, 1, 18, 30, 0);
        var monday = new DateTime(2024, 3, 4);

        // Friday plus one business day skips the weekend and lands on Monday at noon UTC.
        Assert.Equal(new DateTime(2024, 3, 4, 12, 0, 0, DateTimeKind.Utc), friday.AddBusinessDays(1));
        Assert.Equal(new DateTime(2024, 3, 1, 12, 0, 0, DateTimeKind.Utc), monday.AddBusinessDays(-1));
        // The difference runs from the argument to the receiver: Friday to Monday is 1, and Monday
        // to Friday is -1.
        Assert.Equal(1, monday.DifferenceInBusinessDays(friday));
        Assert.Equal(-1, friday.DifferenceInBusinessDays(monday));
        // Times on the same day count as zero days.
        Assert.Equal(0, monday.DifferenceInBusinessDays(monday.AddHours(20)));
        Assert.True(new DateTime(2024, 3, 2).IsWeekEnd());
        Assert.True(friday.IsSameDate(new DateTime(2024, 3, 1)));
    }

    [Fact]
    public void UserKeysCompareByGuid()
    {
        var guid = Guid.NewGuid();
        var ident = new UserIdent { UserGuid = guid, UserId = 5, LoginName = "ann" };
        IUserIdent asInterface = ident;

        // Keys compare by GUID only, so keys with different login names are still equal.
        Assert.Equal(UserKey.Create(new KeyValuePair<string, Guid>("old", guid)), new UserKey(ident));
        Assert.True(UserKey.Create(new("a", guid)) == new UserKey { LoginName = "b", UserGuid = guid });
        // Comparison with null goes through the overloaded operator and reports the key as not
        // null.
        Assert.True(new UserKey() != null);
        // The copy constructor keeps every field equal; a different UserId makes the identities
        // unequal even with the same GUID.
        Assert.True(asInterface.Equals(new UserIdent(ident)));
        Assert.False(asInterface.Equals(new UserIdent { UserGuid = guid, UserId = 6 }));
        Assert.True(new UserIdentWithBacktrack { UserId = 5, BearerUserId = 9 }.Born);
    }

    [Fact]
    public void CustomFieldNamesFallBackAcrossLanguages()
    {
        var field = new TextField
        {
            DbId = 1,
            TextKey = "key",
            Translations = new TranslatedValueDictionary { ["de"] = "Kostenstelle", ["en"] = "" },
            Descriptions = new TranslatedValueDictionary(),
        };

        Assert.Equal("Kostenstelle", field.GetName("de"));
        // An empty English translation falls back to the German text.
        Assert.Equal("Kostenstelle", field.GetName("en"));
        // Without descriptions, GetDescription returns null instead of falling back to the key.
        Assert.Null(field.GetDescription("de"));
        // With no translations at all, the name falls back to TextKey.
        Assert.Equal("key", new TextField { DbId = 2, TextKey = "key", Translations = [], Descriptions = [] }.GetName("de"));
        Assert.Equal(VerticalPlacement.Bottom, VerticalPlacement.Top.GetOpposite());
        // An undefined placement value throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => ((VerticalPlacement)5).GetOpposite());
    }
}
