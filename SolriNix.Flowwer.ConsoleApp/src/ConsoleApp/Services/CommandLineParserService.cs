/*
 * Turns the raw command-line arguments into one of six verb option objects with the CommandLine
 * library, and prints help, version or error text itself when parsing fails. The library's own
 * help writer is switched off, so all help output goes through DisplayHelp, which builds either a
 * one-line version text or a full auto-built help page. The caller gets the ParserResult back
 * unchanged and tells parsed from not parsed by its type.
 */
using System;
using CommandLine;
using CommandLine.Text;
using SolriNix.Flowwer.ConsoleApp.Options;
using SolriNix.Flowwer.Elementary;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Reflection.Metadata;

namespace SolriNix.Flowwer.ConsoleApp.Services
{
    public class CommandLineParserService
    {
        private readonly ILogger logger;

        public CommandLineParserService(string[] args, ILogger<CommandLineParserService> logger)
        {
            Args = args;
            this.logger = logger;
        }

        public string[] Args { get; }

        public ParserResult<object> Parse()
        {
            logger.LogTrace("Parsing commandline-arguments...");

            // With HelpWriter set to null the library prints nothing by itself, so the
            // WithNotParsed handler below is the one place help reaches the console; enum option
            // values are also matched regardless of case.
            var parser = new Parser(with => 
            {
                with.HelpWriter = null!;
                with.CaseInsensitiveEnumValues = true;
            });

            var parserResult = parser.ParseArguments<
                    TenantStatusExtendedOption,
                    TenantStatusOption,
                    DownloadDocumentsExtendedOption,
                    DownloadDocumentsOption,
                    UploadDocumentsOption,
                    UserOption
                >(Args);

            // The empty WithParsed action does nothing; the caller reads the parsed value from the
            // returned result.
            return parserResult
                .WithParsed(options => { })
                .WithNotParsed(errs =>
                {
                    // "help <verb>" shows that verb's options, as "<verb> --help" does.
                    if (errs.OfType<HelpVerbRequestedError>().FirstOrDefault() is { Matched: true } helpVerb)
                    {
                        // Parsing just the verb plus "--help" against that verb's type yields a
                        // help request for it alone, so the help shows its options instead of the
                        // verb list.
                        var verbHelpResult = parser.ParseArguments(new[] { helpVerb.Verb, "--help" }, helpVerb.Type);
                        verbHelpResult.WithNotParsed(verbErrs => DisplayHelp(verbHelpResult, verbErrs));
                        // Returning here keeps the general verb help below from being printed as
                        // well.
                        return;
                    }
                    DisplayHelp(parserResult, errs);
                });
        }

        /// <summary>
        /// Generic so it serves both the multi-verb result typed as object and the single-type
        /// result built for "help &lt;verb&gt;".
        /// </summary>
        private static void DisplayHelp<T>(ParserResult<T> result, IEnumerable<CommandLine.Error> errs)
        {
            HelpText helpText;
            if (errs.IsVersion())  // CommandLine-Version
            {
                helpText = new HelpText($"FLOWWER.exe {GitInfo.GitTag}");
            }
            else
            {
                helpText = HelpText.AutoBuild(result,
                    autoBuiltHelpText =>
                    {
                        autoBuiltHelpText.AddEnumValuesToHelpText = true;
                        autoBuiltHelpText.MaximumDisplayWidth = 240;
                        autoBuiltHelpText.AdditionalNewLineAfterOption = true;
                        autoBuiltHelpText.Heading = $"FLOWWER.exe {GitInfo.GitTag}";
                        autoBuiltHelpText.Copyright = "Copyright (c) Sample Vendor (www.vendor.example)";
                        autoBuiltHelpText.AddPostOptionsLine("Hilfe und Support: https://www.helpdesk.example oder support@helpdesk.example");
                        return HelpText.DefaultParsingErrorsHandler(result, autoBuiltHelpText);
                    },
                    example => example,
                    // Without a chosen verb, the help lists the verbs.
                    verbsIndex: errs.Any(e => e is NoVerbSelectedError or BadVerbSelectedError or HelpVerbRequestedError));
            }
            Console.WriteLine(helpText);
        }
    }
}
