/*
 * Lists naming schemes for downloaded files; PrependDocumentId and PrependElementId both equal
 * zero.
 */
namespace SolriNix.Flowwer.ConsoleApp.Options
{
    public enum DownloadNamingMode
    {
        PrependDocumentId = 0,
        PrependElementId = 0,
        OnlyFilename = 1,
        OnlyInvoiceNumber = 2
    }
}
