/*
 * Defines the 'upload' verb: the shared login switches plus an input path, an optional floww id
 * and two flags, with help examples for each credential set.
 */
using CommandLine;
using CommandLine.Text;

namespace SolriNix.Flowwer.ConsoleApp.Options
{
    [Verb("upload", false, HelpText = nameof(OptionsResources.VerbUpload), ResourceType = typeof(OptionsResources))]
    public class UploadDocumentsOption : FlowwerCliOptionsBase
    {
        /// <summary>
        /// Printed in help by unparsing the sample objects with short names; both use the same
        /// sample folder and differ only in credentials and DeleteAfter.
        /// </summary>
        [Usage]
        public static IEnumerable<Example> Examples
        {
            get
            {
                yield return new Example("Upload documents to tenant 'beispielfirma' from directory 'c:\\downloads' using username+password", new UnParserSettings { PreferShortName = true }, new UploadDocumentsOption { Tenant = ExampleTenant, InputDir = @"c:\DateienFuerFLOWWER", Username = ExampleUsername, Password = ExamplePassword, DeleteAfter = false });

                yield return new Example("Upload documents to tenant 'beispielfirma' from directory 'c:\\downloads' using apitoken and delete source-files after successful upload", new UnParserSettings { PreferShortName = true }, new UploadDocumentsOption { Tenant = ExampleTenant, InputDir = @"c:\DateienFuerFLOWWER", ApiToken = ExampleApiToken, DeleteAfter = true });
            }
        }

        /// <summary>
        /// MetaValue shows the value may name a single file or a folder.
        /// </summary>
        [Option('i', "input", MetaValue = "file/folder", Required = true, Default = ".", HelpText = nameof(OptionsResources.UploadInput), ResourceType = typeof(OptionsResources))]
        public string InputDir { get; set; }

        [Option("deleteafter", MetaValue = "true when specified, otherwise false", Required = false, Default = false, HelpText = nameof(OptionsResources.UploadDeleteAfter), ResourceType = typeof(OptionsResources))]
        public bool DeleteAfter { get; set; }

        /// <summary>
        /// Stays null when omitted, unlike the bool flags, which default to false.
        /// </summary>
        [Option("flowwid", MetaValue = "Number", Required = false, HelpText = nameof(OptionsResources.UploadFlowId), ResourceType = typeof(OptionsResources))]
        public int? FlowId { get; set; }

        [Option("test", MetaValue = "true when specified, otherwise false", Required = false, Default = false, HelpText = nameof(OptionsResources.UploadTest), ResourceType = typeof(OptionsResources))]
        public bool Test { get; set; }
    }
}
