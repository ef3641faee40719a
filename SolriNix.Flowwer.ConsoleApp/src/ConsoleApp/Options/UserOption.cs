/*
 * Defines the 'user' verb, which takes only the shared base switches.
 */
using CommandLine;

namespace SolriNix.Flowwer.ConsoleApp.Options
{
    [Verb("user", false, HelpText = nameof(OptionsResources.VerbUser), ResourceType = typeof(OptionsResources))]
    public class UserOption : FlowwerCliOptionsBase
    {
    }
}
