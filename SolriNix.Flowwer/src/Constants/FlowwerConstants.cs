/*
 * Defines two sets of FlowwerStatus values, both ordered by the enum's underlying number: the five
 * approval stages, and every status still counted as active.
 */
using System.Collections.Immutable;
using SolriNix.Flowwer.Enums;

namespace SolriNix.Flowwer.Constants;

public static class FlowwerConstants
{
    public static readonly IImmutableSet<FlowwerStatus> ApprovalStages = new SortedSet<FlowwerStatus>
    {
        FlowwerStatus.Stage1
      , FlowwerStatus.Stage2
      , FlowwerStatus.Stage3
      , FlowwerStatus.Stage4
      , FlowwerStatus.Stage5
    }.ToImmutableSortedSet();

    /// <summary>
    /// Built from all enum values except Processed and DeletedAfterRejection, so every new enum
    /// member joins this set unless it is added to the exclusion list.
    /// </summary>
    public static readonly IImmutableSet<FlowwerStatus> ActiveDocumentsStages =
        Enum.GetValues<FlowwerStatus>().Except([FlowwerStatus.Processed, FlowwerStatus.DeletedAfterRejection]).Distinct().ToImmutableSortedSet();

    public static class CompanyDefaults
    {
        public const string DocumentType = "Rechnungseingang";
    }
}
