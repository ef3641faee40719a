/*
 * Holds the command-line options shared by the download verbs: output folder, store and naming
 * modes, switches for attaching logs, marking documents processed and overwriting existing files,
 * plus an optional floww id and format. Derived verbs inherit these options, and they call
 * BuildBaseExamples to fill their help text. Credentials and tenant come from
 * FlowwerCliOptionsBase.
 */
namespace SolriNix.Flowwer.ConsoleApp.Options
{
    using CommandLine;
    using CommandLine.Text;
    using SolriNix.Flowwer.Enums;

    public class DownloadDocumentsOptionBase : FlowwerCliOptionsBase
    {
        /// <summary>
        /// Defaults to ".", so files land in the current working directory when no folder is given.
        /// </summary>
        [Option('o', "output", Required = false, MetaValue = "folder", Default = ".", HelpText = nameof(OptionsResources.DownloadOutput), ResourceType = typeof(OptionsResources))]
        public string? OutputDir { get; set; }

        [Option("storemode", Required = false, MetaValue = "*DownloadStoreMode*", Default = DownloadStoreMode.NoSubfolder, HelpText = nameof(OptionsResources.DownloadStoreMode), ResourceType = typeof(OptionsResources))]
        public DownloadStoreMode StoreMode { get; set; }

        [Option("attachlogs", Required = false, MetaValue = "true when specified, otherwise false", Default = false, HelpText = nameof(OptionsResources.DownloadAttachLogs), ResourceType = typeof(OptionsResources))]
        public bool AttachLogs { get; set; }

        /// <summary>
        /// Like the other boolean options here, a switch that is true only when the flag is given.
        /// </summary>
        [Option("setprocessed", Required = false, MetaValue = "true when specified, otherwise false", Default = false, HelpText = nameof(OptionsResources.DownloadSetProcessed), ResourceType = typeof(OptionsResources))]
        public bool SetProcessed { get; set; }

        [Option("overwrite", Required = false, MetaValue = "true when specified, otherwise false", Default = false, HelpText = nameof(OptionsResources.DownloadOverwrite), ResourceType = typeof(OptionsResources))]
        public bool OverwriteExistingFiles { get; set; }

        /// <summary>
        /// Defaults to PrependDocumentId when the option is omitted.
        /// </summary>
        [Option("namingmode", Required = false, MetaValue = "*DownloadNamingMode*", Default = DownloadNamingMode.PrependDocumentId, HelpText = nameof(OptionsResources.DownloadNamingMode), ResourceType = typeof(OptionsResources))]
        public DownloadNamingMode NamingMode { get; set; }

        /// <summary>
        /// Nullable with a null default, so "no floww given" stays distinct from every number.
        /// </summary>
        [Option("flowwid", Required = false, MetaValue = "Number", Default = null, HelpText = nameof(OptionsResources.DownloadFlowId), ResourceType = typeof(OptionsResources))]
        public int? FlowwId { get; set; }

        /// <summary>
        /// Stays null when not given.
        /// </summary>
        [Option("format", Required = false, MetaValue = "STRING", Default = null, HelpText = nameof(OptionsResources.DownloadFormat), ResourceType = typeof(OptionsResources))]
        public string? Format { get; set; }

        /// <summary>
        /// An iterator, so the examples are built anew each time the sequence is enumerated. Both
        /// examples use a DownloadDocumentsOption instance, so their command lines show the
        /// "download" verb even when a derived verb appends to them.
        /// </summary>
        protected static IEnumerable<Example> BuildBaseExamples()
        {
            var unParserSettings = new UnParserSettings()
            {
                PreferShortName = true,
            };
            // The two examples differ in credentials, username+password here and an API token
            // below, and the second also sets SetProcessed, which then shows up as the
            // setprocessed switch.
            yield return new Example("Download approved documents from tenant 'beispielfirma' to directory 'c:\\downloads' using username+password", unParserSettings, new DownloadDocumentsOption() { Tenant = ExampleTenant, OutputDir = @"c:\downloads", Username = ExampleUsername, Password = ExamplePassword, SetProcessed = false });
            yield return new Example("Download approved documents from tenant 'beispielfirma' to directory 'c:\\downloads' using apitoken and set processed after successful download", unParserSettings, new DownloadDocumentsOption() { Tenant = ExampleTenant, OutputDir = @"c:\downloads", ApiToken = "API-Token-Platzhalter", SetProcessed = true });
        }
    }
}
