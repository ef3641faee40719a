/*
 * Declares source-generated log methods for a successful download under event ids 1 and 2, one
 * also naming the format; because callers pass the level, either event can be written at any
 * severity.
 */
namespace SolriNix.Flowwer.ConsoleApp;

using Microsoft.Extensions.Logging;

public static partial class Log
{
    internal const string VerbosePrefix = "[Verbose] ";

    [LoggerMessage(EventId = 1, Message = "Successful download to '{Filename}' on machine {MachineName}")]
    public static partial void SuccessfulDownload(ILogger logger, LogLevel logLevel, string filename, string machineName);

    [LoggerMessage(EventId = 2, Message = "Successful download to '{Filename}' on machine {MachineName} using format '{Format}'")]
    public static partial void SuccessfulDownloadWithFormat(ILogger logger, LogLevel logLevel, string filename, string machineName, string format);
}
