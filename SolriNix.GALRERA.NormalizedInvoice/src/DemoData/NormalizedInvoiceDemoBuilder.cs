/*
 * Builds fixed sample data for a normalized invoice and for the presentation extras that go with
 * it. It takes no input and holds no shared state: one method returns a fully populated invoice,
 * the other returns intro, outro, footnote, logo and footer settings. Each call constructs new
 * objects, so callers may change a result without affecting later calls. The values are literals
 * that exercise rendering cases such as multi-line and very long text, non-ASCII characters, many
 * invoice lines and mixed tax rates.
 */
namespace SolriNix.GALRERA.NormalizedInvoice.DemoData;

/// <summary>
/// The class has no fields, so the two builders are independent and may be called in any order.
/// </summary>
public static class NormalizedInvoiceDemoBuilder {
    /// <summary>
    /// Sets the header, both parties, payment data, lines and totals in a single object
    /// initializer, so the instance is complete before it is returned.
    /// </summary>
    public static NormalizedInvoiceData BuildDemoVariant01() {
        // PaymentMeans comes from the CreateSingle factory with named arguments, so the order in
        // which they are written here does not matter.
        var invoice = new NormalizedInvoiceData {
            InvoiceNo = "#12345",
            IssueDate = new DateTime(2020, 2, 29),
            PaymentTerms = new NormalizedPaymentTerms() {
                DueDate = new DateTime(2020, 4, 1)
            },
            PaymentMeans = NormalizedPaymentMeans.CreateSingle(
                paymentId: "Testverwendungszweck",
                payeeFinancialAccountId: "IBAN", 
                payeeFinancialAccountName: "Bank- bzw. Kontoname",
                payeeFinancialAccountCode:"BIC"),
            Supplier = new NormalizedInvoiceParty {
                Id = "12345",
                Name = "SolriNix GmbH",
                Street = "Beispielstraße 1",
                Postcode = "11111",
                City = "Musterstadt",
                CountryId = "DE",
                TaxRegistration = new NormalizedTaxRegistration {
                    VA = "DE999999999"
                },
                ContactName = "Max Mustermann",
                ContactTelephone = "+49 000 00000-212",
                ContactTelefax = "+49 000 00000-99",
                ContactElectronicMail = "contact@supplier.example"
            },
            Customer = new NormalizedInvoiceParty {
                Id = "KK123",
                Name = "Das Empfangsunternehmen",
                ContactName = "Der Empfangsansprechpartner",
                Postcode = "12345",
                Street = "Empfangsstraße",
                City = "Empfangsort",
                CountryId = "DE",
                TaxRegistration = new NormalizedTaxRegistration { VA = "DE123456789" }
            },
            InvoiceLines = new List<NormalizedInvoiceLine> {
                new(19, 28.70m, "EUR") {
                    // Only the first group of lines carries an ID and the later ones leave it
                    // unset, so consumers see lines both with and without an identifier. The lines
                    // also differ in the first constructor argument (19, 16, 7 or 5) and in
                    // whether LineExtensionAmount or PriceAmountCurrency is set. Descriptions with
                    // embedded line breaks and one very long second line give multi-line and
                    // wrapping cases.
                    ID = "TestProdukt01",
                    Description = "Testprodukt",
                    Quantity = 1.5m,
                    LineExtensionAmount = 4.305m
                },
                new(16, 123452.87m, "EUR") {
                    ID = "TestProdukt02",
                    Description =
                        "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description und noch viel mehr Text um einen Umbruch zu erzwingen..",
                    PriceAmountCurrency = "EUR",
                    Quantity = 23.5m,
                    LineExtensionAmount = -1393824.851m
                },
                new(7, 28.70m, "EUR") {
                    ID = "TestProdukt03",
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(5, 28.70m, "EUR") {
                    ID = "TestProdukt04",
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(19, 28.70m, "EUR") {
                    ID = "TestProdukt05",
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(19, 28.70m, "EUR") {
                    ID = "TestProdukt06",
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(19, 28.70m, "EUR") {
                    ID = "TestProdukt07",
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(19, 28.70m, "EUR") {
                    ID = "TestProdukt08",
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(19, 28.70m, "EUR") {
                    ID = "TestProdukt09",
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(19, 28.70m, "EUR") {
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(19, 28.70m, "EUR") {
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(19, 28.70m, "EUR") {
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(19, 28.70m, "EUR") {
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(19, 28.70m, "EUR") {
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(19, 28.70m, "EUR") {
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(19, 28.70m, "EUR") {
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(19, 28.70m, "EUR") {
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                },
                new(19, 28.70m, "EUR") {
                    Description = "Testprodukt mit mehr Text\nUnd einer zweiten Zeile in der Description.",
                    Quantity = 1.5m
                }
            },
            TotalTaxes = new List<NormalizedTax> {
                new() {
                    // Only one tax entry is listed. It and the three amounts below it are literals
                    // and are not computed from the invoice lines, so editing a line does not
                    // change these totals.
                    TaxAmountValue = 123.45m,
                    TaxPercentValue = 19.0m,
                    TaxSchemeId = "USt."
                }
            },
            TaxExclusiveAmount = 10_000.0m,
            TaxInclusiveAmount = 11_900.0m,
            PayableAmount = 11_900.0m,
            AdditionalDocumentReferences =
                "AdditionalReference1\nAdditionalReference2\nAdditionalReference3",
            Notes =
                "Note01\nNote with a long line and a lot of german umlauts like ä ö ü or the very special double s 'ß' which even a lot of native german people don't know how to use properly - maybe this line is long enough now to force an inplicit linebreak and show what would happen in a real world PDF...."
        };
        return invoice;
    }

    /// <summary>
    /// Returns the decoration placed around an invoice: free texts with embedded line breaks, two
    /// logo images taken from the shared resources, the logo band height and vertical padding, and
    /// a background colour given as separate red, green and blue components.
    /// </summary>
    public static NormalizedInvoiceAdornment BuildDemoAdornment() {
        // OutroText contains two consecutive line breaks, which leave an empty line before the
        // closing. FootNotes splits into three lines.
        var normalizedInvoiceAdornment = new NormalizedInvoiceAdornment {
            IntroText =
                "Sehr geehrte Damen und Herren,\nvielen Dank für Ihren Auftrag. Vereinbarungsgemäß berechnen wir Ihnen wie folgt: ",
            OutroText =
                "Wenn nicht anders angegeben, entspricht das Leistungsdatum dem Rechnungsdatum.\nFür Rückfragen stehen wir Ihnen gerne zur Verfügung.\n\nMit freundlichen Grüßen\nIhr Beispiel-Team",
            FootNotes = "noch ein paar zeilen\nvon diversem\nkleingedrucktem",
            LogoLeft = CommonResources.logo_flowwer,
            LogoRight = CommonResources.DORTAREN_SignetOnly,
            LogoContainerHeight = 24,
            LogoPaddingY = 2,
            LogoBgRed = 67,
            LogoBgGreen = 139,
            LogoBgBlue = 198
        };
        // Assigned after the initializer. Each of the three array elements is a separate column
        // text made of three lines separated by line breaks.
        normalizedInvoiceAdornment.FooterCols = new string[] {
            "SolriNix GmbH\nBeispielstraße 1\n11111 Musterstadt",
            "GF: Max Mustermann\nUSt. ID: DE999999999\nAmtsgericht Musterstadt, HRB 000000",
            "Beispielbank\nIBAN: DE00 0000 0000 0000 0000 00\nBIC: XXXXDEXXXXX"
        };
        return normalizedInvoiceAdornment;
    }
}
