/*
 * Defines the 'statusextended' verb: everything the status verb takes, plus optional filters for
 * document status, company id and floww id. DocumentStatus falls back to FlowwerStatus.Any when
 * omitted, and the two ids stay null when not given.
 */
using CommandLine;
using SolriNix.Flowwer.Enums;

namespace SolriNix.Flowwer.ConsoleApp.Options
{
    [Verb("statusextended", false, HelpText = nameof(OptionsResources.VerbStatusExtended), ResourceType = typeof(OptionsResources))]
    public class TenantStatusExtendedOption : TenantStatusOption
    {
        [Option("docstatus", MetaValue = "FlowwerStatus", Required = false, HelpText = "Filter based on the documents status (Approved/Processed)", Default = FlowwerStatus.Any)]
        public FlowwerStatus DocumentStatus { get; set; }

        [Option("companyid", MetaValue = "Number", Required = false, HelpText = "Only documents of the corresponding company (overridden by flowwid)")]
        public int? CompanyId { get; set; }

        [Option("flowwid", MetaValue = "Number", Required = false, HelpText = "Only documents of the corresponding floww (overrides companyid)")]
        public int? FlowwId { get; set; }
    }
}
