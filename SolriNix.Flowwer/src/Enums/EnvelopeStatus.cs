/*
 * Statuses stored as ushort values spaced by hundreds, with Done at zero, so a default value reads
 * as Done.
 */
namespace SolriNix.Flowwer.Enums;

public enum EnvelopeStatus : ushort
{
    Done = 0,
    WaitingForInitialAnalysis = 100,
    WaitingForRenderedPages = 200,
    WaitingForOcr = 300,
    WaitingForMergeOcr = 310,
    WaitingForDataPrediction = 400,
    RenderedPagesStrippedByArchiving = 10000,
}
