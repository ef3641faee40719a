/*
 * Defines the "downloadextended" command-line verb, which keeps every download option of its base
 * and adds a document status filter, an optional company id and a switch that turns off state
 * tracking. Its help examples are the base examples plus one more built from this verb, so the
 * help text shows plain and status-filtered downloads side by side.
 */
namespace SolriNix.Flowwer.ConsoleApp.Options
{
    using CommandLine;
    using CommandLine.Text;
    using SolriNix.Flowwer.Enums;

    [Verb("downloadextended", HelpText = nameof(OptionsResources.VerbDownloadExtended), ResourceType = typeof(OptionsResources))]
    public class DownloadDocumentsExtendedOption : DownloadDocumentsOptionBase
    {
        [Usage]
        public static IEnumerable<Example> Examples
        {
            get
            {
                // PreferShortName makes the rendered example use short option names where they
                // exist, e.g. -o for the output folder.
                var unParserSettings = new UnParserSettings()
                {
                    PreferShortName = true,
                };
                // The appended example is built from this verb's options, so it prints "downloadextended" with its status filter.
                return BuildBaseExamples().Append(new Example("Download approved documents from tenant 'beispielfirma' to directory 'c:\\downloads' using username+password", unParserSettings, new DownloadDocumentsExtendedOption() { Tenant = ExampleTenant, OutputDir = @"c:\downloads", Username = ExampleUsername, Password = ExamplePassword, SetProcessed = false, DocumentStatus = FlowwerStatus.Approved }));
            }
        }

        /// <summary>
        /// Defaults to FlowwerStatus.Any when the option is left out.
        /// </summary>
        [Option("docstatus", Required = false, MetaValue = "FlowwerStatus", Default = FlowwerStatus.Any, HelpText = "Filter based on the documents status (Approved/Processed)")]
        public FlowwerStatus DocumentStatus { get; set; }

        /// <summary>
        /// Nullable so that an omitted option stays null and can be told apart from any real id.
        /// </summary>
        [Option("companyid", Required = false, MetaValue = "Number", HelpText = "Only documents of the corresponding company (overridden by flowwid)")]
        public int? CompanyId { get; set; }

        /// <summary>
        /// A switch: false unless the flag appears on the command line.
        /// </summary>
        [Option("nostatetracking", Required = false, MetaValue = "Bool", HelpText = "Do not track downloads using FLOWWER-StateTag")]
        public bool NoStateTracking { get; set; }
    }
}
