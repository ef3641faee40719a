/*
 * Defines the 'status' verb, which adds no switches of its own and supplies only help examples.
 */
using CommandLine;
using CommandLine.Text;

namespace SolriNix.Flowwer.ConsoleApp.Options
{
    [Verb("status", false, HelpText = nameof(OptionsResources.VerbStatus), ResourceType = typeof(OptionsResources))]
    public class TenantStatusOption : FlowwerCliOptionsBase
    {
        /// <summary>
        /// CommandLineParser prints this [Usage] list in help by unparsing each sample object with
        /// short option names: one example for the basicAuth set, one for the apiToken set with
        /// verbose on.
        /// </summary>
        [Usage]
        public static IEnumerable<Example> Examples
        {
            get
            {
                yield return new Example($"Status-Query using credentials (username/password) for tenant '{ExampleTenant}", new UnParserSettings { PreferShortName = true }, new TenantStatusOption { Tenant = ExampleTenant, Username = ExampleUsername, Password = ExamplePassword });

                yield return new Example($"Status-Query using API-Token and verbose output for tenant '{ExampleTenant}", new UnParserSettings { PreferShortName = true }, new TenantStatusOption { Tenant = ExampleTenant, ApiToken = ExampleApiToken, Verbose = true });
            }
        }
    }
}
