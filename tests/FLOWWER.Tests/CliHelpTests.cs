/*
 * Runs the command-line entry point in-process and checks that help, version and a parse error
 * each print their text and the start banner and return Program.ExitCodeParserError. RunAsync
 * swaps the process-wide Console.Out for a StringWriter and restores it in finally, even when Main
 * throws. Test parallelization is off for the assembly so that concurrent runs cannot write into
 * each other's capture. CliVerbTests reuses RunAsync.
 */
using SolriNix.Flowwer;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FLOWWER.Tests;

public class CliHelpTests
{
    internal static async Task<(int ExitCode, string Output)> RunAsync(params string[] args)
    {
        var original = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            var exitCode = await Program.Main(args);
            return (exitCode, output.ToString());
        }
        finally
        {
            Console.SetOut(original);
        }
    }

    /// <summary>
    /// Help and version count as parser exits here, so every case expects the same exit code as a
    /// missing required option.
    /// </summary>
    [Theory]
    [InlineData(new[] { "--help" }, "downloadextended")]
    [InlineData(new[] { "help", "download" }, "--namingmode")]
    [InlineData(new[] { "--version" }, "FLOWWER.exe v24.1.0-57-g6e91a0c9c")]
    [InlineData(new[] { "status" }, "Required option 't, tenant' is missing.")]
    public async Task HelpVersionAndParseErrorsPrintTextAndExitWithParserError(string[] args, string expected)
    {
        var (exitCode, output) = await RunAsync(args);

        Assert.Equal(Program.ExitCodeParserError, exitCode);
        Assert.Contains(expected, output);
        Assert.Contains("Starting FLOWWER (v24.1.0-57-g6e91a0c9c)", output);
    }
}
