/*
 * Runs one command-line call from start to exit code: it opens a logging scope with instance and
 * build details, has CommandLineParserService parse the arguments, and hands the parsed option
 * object to the matching tenant-status, download, upload or user service. Before that dispatch,
 * options deriving from FlowwerCliOptionsBase may dump themselves and ping the tenant host, and
 * download options that allow overwriting pause for a second. Exceptions map to their own exit
 * codes, with Flurl HTTP failures kept apart from all others. If a debugger is attached, the
 * method waits for Enter before it returns.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SolriNix.Flowwer.Basic.RestAPI.F2API;
using SolriNix.Flowwer.ConsoleApp.Options;
using SolriNix.Flowwer.ConsoleApp.Services;
using SolriNix.Flowwer.Elementary;
using Flurl.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace SolriNix.Flowwer.ConsoleApp
{
    public class Worker
    {
        private readonly CommandLineParserService parserService;
        private readonly TenantStatusService tenantStatusService;
        private readonly DownloadDocumentsManager downloadDocumentsManager;
        private readonly UploadDocumentsService uploadDocumentsService;
        private readonly UsersService usersService;
        private readonly IAppInfo appInfo;
        private readonly F2APIOptions flowwerApiOptions;
        private readonly ILogger logger;

        public Worker(
            CommandLineParserService parserService,
            TenantStatusService tenantStatusService,
            DownloadDocumentsManager downloadDocumentsManager,
            UploadDocumentsService uploadDocumentsService,
            UsersService usersService,
            IAppInfo appInfo,
            IOptions<F2APIOptions> flowwerApiOptions,
            ILogger<Worker> logger)
        {
            this.parserService = parserService;
            this.tenantStatusService = tenantStatusService;
            this.downloadDocumentsManager = downloadDocumentsManager;
            this.uploadDocumentsService = uploadDocumentsService;
            this.usersService = usersService;
            this.appInfo = appInfo;
            this.flowwerApiOptions = flowwerApiOptions.Value;
            this.logger = logger;
        }

        /// <summary>
        /// Returns an exit code for every outcome instead of letting an exception escape the try
        /// block.
        /// </summary>
        public async Task<int> ExecuteAsync(CancellationToken stoppingToken)
        {
            // The dictionary is held in a variable so the parsed option can be added to it once
            // parsing has succeeded.
            var scopeValues = new Dictionary<string, object>
            {
                ["InstanceId"] = Program.InstanceId,
                ["Scope:AppInfoTitle"] = appInfo.Title,
                ["Scope:GitTag"] = GitInfo.GitTag,
                ["Scope:AppContextBaseDirectory"] = AppContext.BaseDirectory,
                ["Scope:AppContextTargetFrameworkName"] = AppContext.TargetFrameworkName ?? "TargetFrameworkNameNULL",
                ["Scope:Args"] = parserService.Args,
            };
            using var scope = logger.BeginScope(scopeValues);
            logger.LogInformation("Starting {AppInfoTitle} ({GitTag}) with InstanceId '{InstanceId}'...", appInfo.Title, GitInfo.GitTag, Program.InstanceId);
            Console.Title = appInfo.Title + " " + GitInfo.GitTag;
            try
            {
                var parsingResult = parserService.Parse();
                // A NotParsed result means the parser service has already printed help, version or
                // errors, so only the exit code is left to set here.
                if (parsingResult is CommandLine.NotParsed<object>)
                {
                    logger.LogTrace("Parsing commandline-args failed!");
                    return Program.ExitCodeParserError;
                }
                else
                {
                    // The cast holds whenever the result is not NotParsed; if it failed, the
                    // InvalidCastException would reach the general catch and yield
                    // ExitCodeException.
                    var parsedValue = ((CommandLine.Parsed<object>)parsingResult).Value;
                    scopeValues.Add("Scope:ParsedValue", parsedValue);
                    logger.LogDebug("Parsed commandline-args successful!");

                    if (parsedValue is FlowwerCliOptionsBase flowwerCliOptionsBase)
                    {
                        if (flowwerCliOptionsBase.Verbose)
                        {
                            logger.LogInformation("[Verbose] Option-Dump: {@DownloadDocumentsExtendedOption}", parsedValue);
                        }
                        // Just a simple additional test/fun-action...
                        var pingTarget = F2ApiClientFactory.BuildBaseUri(flowwerCliOptionsBase.Tenant, flowwerApiOptions, makePingable: true);
                        // Only PingException is caught here, so an unreachable host logs a warning
                        // and the chosen command still runs; any other exception goes to the outer
                        // handlers.
                        try
                        {
                            using var pingSender = new System.Net.NetworkInformation.Ping();
                            var pingReply = await pingSender.SendPingAsync(pingTarget);
                            // When the reply is not a success, Address may be missing, so it is logged as null.
                            logger.LogInformation("PING ({PingTarget}): {PingReplyStatus} from {PingReplyAddress} in {PingReplyRoundtripTime} ms", pingTarget, pingReply.Status, pingReply.Address?.ToString(), pingReply.RoundtripTime);
                        }
                        catch (System.Net.NetworkInformation.PingException ex)
                        {
                            // The inner exception's message is logged when there is one, otherwise
                            // the outer message.
                            logger.LogWarning(ex, "Failed PING ({PingTarget}): {PingExceptionMessage}", pingTarget, ex.InnerException?.Message ?? ex.Message);
                        }
                    }

                    if (parsedValue is DownloadDocumentsOptionBase downloadDocumentsOptionBase && downloadDocumentsOptionBase.OverwriteExistingFiles)
                    {
                        logger.LogInformation("Warning: Existing files are allowed to be overwritten!");
                        // If stoppingToken is cancelled during this one-second pause, Task.Delay
                        // throws TaskCanceledException, which the general catch turns into
                        // ExitCodeException.
                        await Task.Delay(1000, stoppingToken);
                    }

                    // Cases are tested top to bottom and the first matching type wins, so each
                    // Extended type is checked before its plain counterpart; if an Extended type
                    // derives from the plain one, swapping them would send it to the plain
                    // handler. Only the download-all and upload calls get stoppingToken.
                    switch (parsedValue)
                    {
                        case TenantStatusExtendedOption tenantStatusExtendedOption:
                            logger.LogInformation("Querying extended tenant-status for {Tenant}...", tenantStatusExtendedOption.Tenant);
                            await tenantStatusService.GetStatusExtendedAsync(tenantStatusExtendedOption);
                            break;
                        case TenantStatusOption tenantStatusOption:
                            logger.LogInformation("Querying tenant-status for {Tenant}...", tenantStatusOption.Tenant);
                            await tenantStatusService.GetStatusAsync(tenantStatusOption);
                            break;
                        case DownloadDocumentsExtendedOption downloadDocumentsExtendedOption:
                            logger.LogInformation("Starting extended document-download from {Tenant}...", downloadDocumentsExtendedOption.Tenant);
                            await downloadDocumentsManager.DownloadDocumentsByTargetStateAsync(downloadDocumentsExtendedOption);
                            break;
                        case DownloadDocumentsOption downloadDocumentsOption:
                            logger.LogInformation("Starting document-download from {Tenant}...", downloadDocumentsOption.Tenant);
                            await downloadDocumentsManager.DownloadAllDocumentsAsync(downloadDocumentsOption, stoppingToken);
                            break;
                        case UploadDocumentsOption uploadDocumentsOption:
                            logger.LogInformation("Starting document-upload to {Tenant}...", uploadDocumentsOption.Tenant);
                            await uploadDocumentsService.UploadDocumentsAsync(uploadDocumentsOption, stoppingToken);
                            break;
                        case UserOption userInfoOption:
                            logger.LogInformation("Getting user-info from {Tenant}...", userInfoOption.Tenant);
                            // A null result from the user service is the only handler outcome that
                            // changes the exit code; the other branches reach ExitCodeSuccess
                            // whatever their calls return, unless they throw.
                            if (await usersService.GetStatusAsync(userInfoOption) is null)
                            {
                                return Program.ExitCodeError;
                            }
                            break;
                        default:
                            logger.LogError("Unhandled option type: " + parsedValue.GetType().AssemblyQualifiedName);
                            break;
                    }
                    return Program.ExitCodeSuccess;
                }
            }
            catch (FlurlHttpException ex)
            {
                // Response can be null when the call failed before any response arrived, so the
                // status code and reason phrase are then logged as null.
                var response = ex.Call.Response;
                logger.LogError(ex, "Request failed (Code {HttpStatusCode}): {ReasonPhrase}", response?.StatusCode, response?.ResponseMessage?.ReasonPhrase);
                return Program.ExitCodeExceptionFlurlHttp;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, ex.Message);
                return Program.ExitCodeException;
            }
            finally
            {
                // The finally block also runs on the early return after a parse error, so even a
                // plain help request waits for Enter under a debugger.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Console.WriteLine("Debugger is attached - waiting for [ENTER]");
                    System.Console.ReadLine();
                }
            }
        }
    }
}
