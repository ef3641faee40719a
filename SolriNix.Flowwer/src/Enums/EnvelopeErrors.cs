/*
 * Bit flags stored in a ushort, so several errors combine in one value; None means no bit is set.
 */
namespace SolriNix.Flowwer.Enums;

[Flags]
public enum EnvelopeErrors: ushort
{
    None = 0,
    UnsupportedFormat = 1, // includes read error
    InitialAnalysisFailed = 2,
    PageRenderFailed = 4,
    PageRenderLimitReached = 8,
    OcrFailed = 16,
    DataPredictionFailed = 32,
    RenderedPagesStrippedByArchivingOnce = 64,
}
