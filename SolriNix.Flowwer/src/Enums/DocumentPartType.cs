/*
 * Enumerates the kinds of part a document can hold, with Uninitialized as the default zero value.
 */
namespace SolriNix.Flowwer.Enums;

public enum DocumentPartType
{
    Uninitialized,
    MainDocument,
    OriginalSource,
    OtherFile,
    PdfAttachment,
    SourceMail,
    ExportsByMail,
    NormalizedInvoice,
    PredictedInvoice,
    TextBlocks,
    FullTextIndexDebugInfo,
}
