/*
 * Defines the plain "download" verb: it takes all options from the shared download base, shows
 * only the base examples in help, and adds the SetProcessed flag to the scope values built by the
 * base class for logging.
 */
namespace SolriNix.Flowwer.ConsoleApp.Options
{
    using CommandLine;
    using CommandLine.Text;
    using SolriNix.Flowwer.Enums;
    using SolriNix.Flowwer.SDK;
    using Microsoft.Extensions.Logging;

    [Verb("download", HelpText = nameof(OptionsResources.VerbDownload), ResourceType = typeof(OptionsResources))]
    public class DownloadDocumentsOption : DownloadDocumentsOptionBase
    {
        [Usage]
        public static IEnumerable<Example> Examples
        {
            get
            {
                return BuildBaseExamples();
            }
        }

        public override Dictionary<string, object?> BuildScope()
        {
            var res = base.BuildScope();

            // The key carries a "Scope:" prefix, so the flag is logged under that name.
            res.Add("Scope:SetProcessed", this.SetProcessed);

            return res;
        }
    }
}
