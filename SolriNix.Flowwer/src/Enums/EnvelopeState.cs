using System.Runtime.Serialization;
using SolriNix.FrameworkExtensions.Diagnostics;

namespace SolriNix.Flowwer.Enums;

/// <summary>
///     <para>The Status column of the previous designs was actually supposed to contain how the envelope got processed (S or C).</para>
///     <para>Unfortunately, I didn't have any more bit space available in there, so the obvious hack was to also put temporary stages there.</para>
///     <para>Unfortunately (again), this means the value for "Done" and for "Successfully Exported" cannot be 0, or else we can't tell it apart from an unprocessed envelope.</para>
///     <para>That's bad, because these values used to be declared in an enum, so I can't change the value of "Done" without refactoring the database column to be an int.</para>
/// </summary>
[DataContract]
public readonly record struct EnvelopeState([property: DataMember] EnvelopeStatus Status
                                          , [property: DataMember] EnvelopeErrors Errors)
{
    /// <summary>
    /// The asserts pin zero to Done and None, so default(EnvelopeState) reads as finished with no
    /// errors. Any stage added at value zero would be indistinguishable from a completed envelope.
    /// </summary>
    static EnvelopeState()
    {
        DebuggerTools.Assert(default(EnvelopeStatus) == EnvelopeStatus.Done);
        DebuggerTools.Assert(default(EnvelopeErrors) == EnvelopeErrors.None);
    }

    public bool IsFinished
        => this.Status == EnvelopeStatus.Done;

    public bool IsWaitingForInitialAnalysis
        => this.Status == EnvelopeStatus.WaitingForInitialAnalysis;

    public bool IsWaitingForRenderedPages
        => this.Status == EnvelopeStatus.WaitingForRenderedPages;

    /// <summary>
    /// Both OCR stages count as waiting for OCR, so callers cannot tell a plain OCR wait from a
    /// merge wait through this property.
    /// </summary>
    public bool IsWaitingForOcr
        => this.Status is EnvelopeStatus.WaitingForOcr or EnvelopeStatus.WaitingForMergeOcr;

    public bool IsWaitingForDataPrediction
        => this.Status == EnvelopeStatus.WaitingForDataPrediction;

    public bool UnsupportedFormatOnInitialAnalysis
        => this.Errors.HasFlag(EnvelopeErrors.UnsupportedFormat);

    /// <summary>
    /// An unsupported format also counts as a failed initial analysis, so this is true whenever
    /// UnsupportedFormatOnInitialAnalysis is.
    /// </summary>
    public bool InitialAnalysisHasFailed
        => this.Errors.HasFlag(EnvelopeErrors.UnsupportedFormat)
        || this.Errors.HasFlag(EnvelopeErrors.InitialAnalysisFailed);

    public bool PageRenderHasFailed
        => this.Errors.HasFlag(EnvelopeErrors.PageRenderFailed);

    public bool HasReachedPageRenderLimit
        => this.Errors.HasFlag(EnvelopeErrors.PageRenderLimitReached);

    public bool RenderedPagesGotStrippedByArchivingOnce
        => this.Errors.HasFlag(EnvelopeErrors.RenderedPagesStrippedByArchivingOnce);

    /// <summary>
    /// Replaces the caller's value in place, since the record struct itself is immutable.
    /// </summary>
    public static void Mutate(ref EnvelopeState state, EnvelopeStatus? newStatus = default, EnvelopeErrors additionalErrors = EnvelopeErrors.None)
    {
        state = state.CreateMutation(newStatus, additionalErrors);
    }


    /// <summary>
    /// A null status keeps the current one. Errors are OR-ed in, so flags only accumulate and are
    /// never cleared here.
    /// </summary>
    public EnvelopeState CreateMutation(EnvelopeStatus? newStatus = default, EnvelopeErrors additionalErrors = EnvelopeErrors.None)
        => new(newStatus ?? this.Status, this.Errors | additionalErrors);
}
