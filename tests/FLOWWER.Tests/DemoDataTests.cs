/*
 * Builds the demo invoice and adornment and checks that both come with lines, a payment id and
 * logos.
 */
using SolriNix.GALRERA.NormalizedInvoice.DemoData;

namespace FLOWWER.Tests;

public class DemoDataTests
{
    [Fact]
    public void DemoInvoiceAndAdornmentBuild()
    {
        var invoice = NormalizedInvoiceDemoBuilder.BuildDemoVariant01();
        var adornment = NormalizedInvoiceDemoBuilder.BuildDemoAdornment();

        Assert.NotEmpty(invoice.InvoiceLines);
        Assert.Equal("Testverwendungszweck", invoice.PaymentMeans[0].PaymentId);
        Assert.NotEmpty(adornment.LogoLeft);
        Assert.NotEmpty(adornment.LogoRight);
    }
}
