/*
 * Lists the sources that normalized invoice data can come from, including a value for unit tests.
 */
namespace SolriNix.GALRERA.NormalizedInvoice {
    public enum NormalizedInvoiceDataOrigin {
        XRechnung,
        ZUGFeRD1,
        ZUGFeRD2,
        DortarenAccounting,
        UnitTest
    }
}
