/*
 * Downloads documents from the API into a local folder and reports how many were handled. There
 * are two entry points. One fetches approved documents, optionally for one floww. The other
 * queries by target state and can tag each downloaded document so later runs can tell it was
 * already fetched. Both resolve the output folder first, run their work through ExecuteSafeAsync
 * under a logging scope, build an API client, and pass each document to DownloadAsync.
 * DownloadAsync chooses a file name and folder from the options, skips or overwrites existing
 * files, and streams the content to disk.
 */
using SolriNix.Flowwer.Basic.RestAPI.F2API;
using SolriNix.Flowwer.ConsoleApp.Options;
using SolriNix.Flowwer.Enums;
using SolriNix.Flowwer.SDK;
using Flurl.Http;
using System.Net.Http.Headers;

namespace SolriNix.Flowwer.ConsoleApp.Services;

/// <summary>
/// Derives from ServiceBase, which supplies ClientFactory, Logger and ExecuteSafeAsync used by both
/// public methods.
/// </summary>
public class DownloadDocumentsManager : ServiceBase
{
    /// <summary>
    /// Typed logger kept alongside the base Logger; the generated Log.SuccessfulDownload helpers
    /// and a few informational messages write through it.
    /// </summary>
    private readonly ILogger<DownloadDocumentsManager> logger;

    public DownloadDocumentsManager(F2ApiClientFactory clientFactory,
        ILogger<DownloadDocumentsManager> logger)
        : base(clientFactory, logger)
    {
        this.logger = logger;
    }

    /// <summary>
    ///     Download all documents from status 'approved' without any further sanitization or modification.
    /// </summary>
    /// <param name="option"></param>
    /// <param name="cancellation"></param>
    /// <returns></returns>
    public async Task<int?> DownloadAllDocumentsAsync(DownloadDocumentsOption option,
        CancellationToken cancellation)
    {
        // Resolved once before any document is fetched, so every file in this run lands under the
        // same absolute folder.
        var targetDir = GetOrCreateTargetDirectory(option);

        // The scope stays open until the awaited work finishes, so every log entry from the loop
        // carries the option's scope values.
        using var scope = Logger.BeginScope(option.BuildScope());
        return await ExecuteSafeAsync(option,
            async () =>
            {
                var client = await option.BuildApiClientAsync(ClientFactory, Logger, option);

                List<DocumentStatusInfo> documents;
                // When a floww id is given, the floww is looked up first to confirm it exists and
                // to get its name for logging; a null result throws before any document is listed.
                if (option.FlowwId is { } flowwId)
                {
                    if (option.Verbose)
                    {
                        logger.LogInformation("[Verbose] Getting details for Floww #{FlowwId}", flowwId);
                    }

                    var floww = await client.GetFlowByIdAsync(flowwId, cancellation);

                    if (floww == null)
                    {
                        throw new Exception("No Floww with requested ID was found!");
                    }

                    // Only approved documents of that floww are requested here; the else branch
                    // passes null to request approved documents without a floww filter.
                    documents = await client.GetApprovedDocumentsAsync(flowwId, cancellation);
                    Logger.LogInformation("Found {ApprovedDocumentsCount} approved documents in Floww '{FlowwName}' (#{FlowwId}), starting download...",
                        documents.Count, floww.Name, flowwId);
                }
                else
                {
                    documents = await client.GetApprovedDocumentsAsync(null, cancellation);
                    Logger.LogInformation("Found {ApprovedDocumentsCount} approved documents, starting download...", documents.Count);
                }

                // Counts every document for which DownloadAsync returned a tuple, which includes
                // pruned documents (HTTP 204) but not files skipped because they already exist.
                var downloadedCount = 0;
                foreach (var doc in documents)
                {
                    try
                    {
                        Logger.LogDebug("Start download of {Company}\\{Floww}\\[{DocumentId}] {DocumentName}",
                            doc.Company?.Name ?? "<EMPTY COMPANY>", doc.Flow?.Name ?? "<EMPTY FLOWW>",
                            doc.DocumentId, doc.SimpleName);
                        
                        // Actual Downloading Document
                        if (await DownloadAsync(client, doc, targetDir, option, cancellation) is (var logMessage, var isPruned))
                        {
                            downloadedCount++;
                            // Pruned documents wrote no file, so they are not marked processed;
                            // for the others the download message becomes the note sent with the
                            // processed state.
                            if (option.SetProcessed && !isPruned)
                            {
                                await client.SetDocumentProcessedAsync(doc, logMessage, cancellation);
                            }
                        }
                    }
                    catch (FlurlHttpException fhe)
                    {
                        // Only HTTP errors are caught per document, so one failing download is
                        // logged with the server's response body and the loop moves on; any other
                        // exception leaves the lambda.
                        var response = await fhe.GetResponseStringAsync();
                        Logger.LogError(fhe, "Error downloading {DocumentName} from {Tenant} using {Username}: {ResponseString}",
                            doc.SimpleName, option.Tenant, option.Username ?? "<API-TOKEN>", response ?? "<EMPTY RESPONSE>");
                    }
                }

                Logger.LogInformation("Downloaded {DownloadedCount} of {ApprovedDocumentsCount} document(s)",
                    downloadedCount, documents.Count);

                return downloadedCount;
            },
            nameof(DownloadAllDocumentsAsync));
    }

    /// <summary>
    /// Takes no cancellation token; every API call and stream copy below uses
    /// CancellationToken.None.
    /// </summary>
    public async Task<int?> DownloadDocumentsByTargetStateAsync(DownloadDocumentsExtendedOption option)
    {
        var targetDir = GetOrCreateTargetDirectory(option);

        // ReSharper disable once SuggestVarOrType_BuiltInTypes - helps to prevent wrong type being named in logging
        LogLevel verboseInformationElseTrace = option.Verbose ? LogLevel.Information : LogLevel.Trace;
        // ReSharper disable once SuggestVarOrType_BuiltInTypes - helps to prevent wrong type being named in logging
        LogLevel verboseInformationElseDebug = option.Verbose ? LogLevel.Information : LogLevel.Debug;

        using var scope = Logger.BeginScope(option.BuildScope());

        return await ExecuteSafeAsync(option,
            async () =>
            {
                (string, bool)? tagAndState = option.NoStateTracking switch
                {
                    true => null,
                    false => (DocumentTargetState.DownloadedTagXmlId, false)
                };

                // tagAndState is null when tracking is off, otherwise the downloaded tag paired
                // with false; it feeds the target-state query, and each downloaded document later
                // gets the same tag set to true through a state patch.
                if (option.NoStateTracking)
                {
                    Logger.LogInformation(
                        "StateTracking is disabled because option NoStateTracking is active - the same file might be downloaded multiple times.");
                }
                else
                {
                    // The null-forgiving access holds because this branch runs only when
                    // NoStateTracking is false, which is exactly when tagAndState was given a
                    // value.
                    Logger.Log(verboseInformationElseDebug,
                        "[Verbose] StateTracking is active using Tag '{TagXmlId}'.", tagAndState!.Value.Item1);
                }

                var targetState = new DocumentTargetState(
                    tagAndState,
                    status: option.DocumentStatus);

                // The floww filter wins over the company filter: if both ids are set, only FlowId
                // is put on the target state.
                if (option.FlowwId != null)
                {
                    targetState.FlowId = option.FlowwId;
                }
                else
                    // ReSharper disable once ConvertIfStatementToSwitchStatement - we can enhance this one later, if required
                    if (option.CompanyId != null)
                    {
                        targetState.CompanyId = option.CompanyId;
                    }


                var client = await option.BuildApiClientAsync(ClientFactory, Logger, option);

                // The user is fetched only so the log shows which account the API calls run under.
                var user = await client.GetUserAsync();
                logger.LogInformation("API-Communication is done via user account '{UserDisplayName}'", user.DisplayName);

                logger.LogInformation("Begin getting documents by target state '{TargetState}'", targetState);
                var docs = await client.GetDocumentsByTargetStateAsync(targetState);

                var downloadedCount = 0;
                // These keep the last non-null floww and company name seen in the loop, for the
                // summary message; they stay as placeholders if no document carries a name.
                string flowwName = "[NoFlowwName]";
                string companyName = "[NoCompanyName]";
                foreach (var doc in docs)
                {
                    flowwName = doc.Flow?.Name ?? flowwName;
                    companyName = doc.Company?.Name ?? companyName;
                    
                    Logger.LogDebug(
                        "Begin download of {CompanyName}\\{FlowwName}\\{DocName} [#{DocumentId}] using naming-mode {NamingModeOption}",
                        companyName, flowwName, doc.SimpleSafeName, doc.DocumentId, option.NamingMode);

                    if (await DownloadAsync(client, doc, targetDir, option, CancellationToken.None) is (var downloadProtocol, var isPruned))
                    {
                        downloadedCount++;

                        // Matches only when tracking is on. A pruned document also returns a
                        // tuple, so it is tagged as downloaded even though no file was written.
                        if (tagAndState is (var tag, _))
                        {
                            var stateChange = new DocumentTargetStatePatch(
                                doc.DocumentId,
                                tag,
                                true);

                            await client.ApplyDocumentTargetStateAsync(stateChange);
                            Logger.Log(verboseInformationElseTrace,
                                "[Verbose] Tracked download-state of Document #{DocumentId} using FLOWWER-StateTag '{TagName}'",
                                doc.DocumentId, tag);
                        }
                        else
                        {
                            Logger.Log(verboseInformationElseTrace,
                                "[Verbose] Skip tracking download-state of Document #{DocumentId}", doc.DocumentId);
                        }

                        // Same rule as in the approved-documents loop: a pruned document is never
                        // set to processed.
                        if (option.SetProcessed && !isPruned)
                        {
                            Logger.Log(verboseInformationElseTrace,
                                "[Verbose] Begin setting document-state of Doc #{DocumentId} to 'Processed'.",
                                doc.DocumentId);
                            await client.SetDocumentProcessedAsync(doc, downloadProtocol,
                                CancellationToken.None);
                            Logger.Log(option.Verbose
                                    ? LogLevel.Information
                                    : LogLevel.Debug, "Successfully set document-state of Doc #{DocumentId} to 'Processed'.",
                                doc.DocumentId);
                        }
                    }
                }

                // The summary's order of checks matches the filter precedence above, naming the
                // floww first, then the company, else only the status.
                switch (downloadedCount)
                {
                    case 0:
                        Logger.LogInformation("No documents matched the selection-criteria.");
                        break;
                    default:
                        switch (option)
                        {
                            case var _ when option.FlowwId != null:
                                Logger.LogInformation("Downloaded {DocumentsCount} document(s) with status {DocumentStatus} from floww '{FlowwName}' [#{FlowwId}]",
                                    downloadedCount, option.DocumentStatus, flowwName, option.FlowwId);
                                break;
                            case var _ when option.CompanyId != null:
                                Logger.LogInformation("Downloaded {DocumentsCount} document(s) with status {DocumentStatus} from company '{CompanyName}' [#{CompanyId}]",
                                    downloadedCount, option.DocumentStatus, companyName, option.CompanyId);
                                break;
                            default:
                                Logger.LogInformation("Downloaded {DocumentsCount} document(s) with status {DocumentStatus}",
                                    downloadedCount, option.DocumentStatus);
                                break;
                        }

                        break;
                }

                return downloadedCount;
            },
            nameof(DownloadDocumentsByTargetStateAsync));
    }

    /// <summary>
    /// The platform's invalid file-name characters plus both directory separators; Union drops
    /// duplicates, and the list is built once per process.
    /// </summary>
    private static readonly List<char> invalidChars = Path.GetInvalidFileNameChars()
        .Union(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar })
        .ToList();
    
    /// <summary>
    /// Replaces each listed character with '_' one character at a time, so "A/B" becomes "A_B" on
    /// every platform.
    /// </summary>
    private static string Sanitize(string input)
    {
        return invalidChars.Aggregate(input, (c1, c2) => c1.Replace(c2, '_'));
    }

    /// <summary>
    /// Returns null when an existing file was skipped, (message, true) when the server reports the
    /// document as pruned, and (message, false) after the file is written.
    /// </summary>
    private async Task<(string logMessage, bool isPruned)?> DownloadAsync(F2ApiClient apiClient, DocumentStatusInfo doc,
        string targetDir, DownloadDocumentsOptionBase option, CancellationToken cancellation = default)
    {
        // ReSharper disable once SuggestVarOrType_BuiltInTypes - we want to explain the fourth state of LogLevel here...
        LogLevel verboseOrDebugOnOption = option.Verbose ?
            LogLevel.Information : // Verbose should always produce logging-statements...
            LogLevel.Debug; // ... wheras non-verbose should log below the standard-ConsoleLogLevel 'Information'. 
        
        // The response is disposed when the method returns, after its stream has been copied.
        using var documentResponse = await apiClient
            .DownloadDocumentAsync(doc, option.AttachLogs, null, option.Format, cancellation).ConfigureAwait(false);

        // A 204 No Content answer is treated as a pruned document, and nothing is written.
        if (documentResponse.StatusCode == 204)
        {
            return ("Nothing to download as document is already pruned.", true);
        }

        // filename* *might* contain information for UTF-8 encoded
        // filename *most probably* contains percent-encoded windows-1252-chars...
        //      see: https://datatracker.ietf.org/doc/html/rfc8187#section-4.3
        var filename = documentResponse.ResponseMessage.Content.Headers.ContentDisposition is
        {
            // Only the filename* value is used when present and non-blank; otherwise the
            // document's SimpleSafeName is used, and the plain filename parameter is ignored.
            FileNameStar: { } fileNameStar
        } && !string.IsNullOrWhiteSpace(fileNameStar)
            ? fileNameStar
            : doc.SimpleSafeName;


        // The extension of the chosen name is reused for invoice naming: "scan.pdf" with invoice
        // "R-42" gives "R-42.pdf", while invoice "R.17" gives "R.pdf" because ChangeExtension
        // replaces ".17".
        var ext = Path.GetExtension(filename);
        // For document 123 and "scan.pdf" this yields "[123] scan.pdf"; it is also the fallback
        // when the invoice number is blank.
        var filenameIncludingDocumentId = $"[{doc.DocumentId}] {filename}";
        // The result is trimmed before sanitizing. An unknown naming mode throws and stops the
        // whole run, because only HTTP errors are caught per document.
        var preSanitizedFilename = (option.NamingMode switch
        {
            DownloadNamingMode.PrependDocumentId => filenameIncludingDocumentId,
            DownloadNamingMode.OnlyFilename => filename,
            // ReSharper disable once ConditionIsAlwaysTrueOrFalseAccordingToNullableAPIContract - just in case
            DownloadNamingMode.OnlyInvoiceNumber => string.IsNullOrWhiteSpace(doc.InvoiceNumber)
                ? filenameIncludingDocumentId
                : Path.ChangeExtension(doc.InvoiceNumber, ext),
            _ => throw new ArgumentOutOfRangeException()
        }).Trim();

        // Sanitizing after trimming keeps separators in a server-supplied name from creating or
        // escaping folders.
        var sanitizedFilename = Sanitize(preSanitizedFilename);

        // Replace never changes letter case, so this comparison differs only when a character was
        // actually replaced.
        if (!sanitizedFilename.Equals(preSanitizedFilename, StringComparison.OrdinalIgnoreCase))
        {
            Logger.Log(verboseOrDebugOnOption, "Filename has been sanitized to {Filename}", sanitizedFilename);
        }

        // Company and floww names are sanitized as folder names, for example "ACME (#7)" or
        // "Invoices (#3)"; the numeric company id is not sanitized. An unknown store mode throws.
        string targetFilename = option.StoreMode switch
        {
            DownloadStoreMode.NoSubfolder => Path.Combine(targetDir, sanitizedFilename),
            DownloadStoreMode.CompanyNameSubfolder => Path.Combine(targetDir,
                Sanitize(doc.Company?.Name ?? "[NoCompanyName]"), sanitizedFilename),
            DownloadStoreMode.CompanyIdSubfolder => Path.Combine(targetDir, doc.Company?.CompanyId.ToString() ?? "[NoCompanyId]", sanitizedFilename),
            DownloadStoreMode.CompanyAndFlowwWithNameAndIdSubfolder => Path.Combine(targetDir,
                Sanitize(doc.Company is { } comp
                    ? $"{comp.Name} (#{comp.CompanyId})"
                    : "[NoCompany]"),
                Sanitize(doc.Flow is { } flow
                    ? $"{flow.Name} (#{flow.FlowId})"
                    : "[NoFloww]"),
                sanitizedFilename),
            _ => throw new ArgumentOutOfRangeException()
        };
        
        
        // A skipped file returns null, so the caller neither counts it nor tags it nor marks it
        // processed.
        if (File.Exists(targetFilename))
        {
            if (!option.OverwriteExistingFiles)
            {
                Logger.LogInformation("Skip '{TargetFilename}' because file already exists and Overwrite-Option is not active.", targetFilename);
                return null;
            }
            Logger.Log(verboseOrDebugOnOption, "Overwriting existing file '{TargetFilename}'", targetFilename);
        }

        // Ensure the directory containing the file exists
        var directory = Path.GetDirectoryName(targetFilename);
        // Needed for the subfolder store modes, whose company and floww folders may not exist yet;
        // CreateDirectory does nothing if the folder already exists.
        if (directory != null)
        {
            Directory.CreateDirectory(directory);
        }

        Logger.LogTrace("Begin download to '{Filename}' on machine {MachineName}", targetFilename,
            Environment.MachineName);
        // File.Create truncates an existing file, which is how overwriting works; the stream is
        // flushed and closed when the method returns.
        await using var outputStream = File.Create(targetFilename);

        var docStream = await documentResponse.GetStreamAsync().ConfigureAwait(false);
        await docStream.CopyToAsync(outputStream, cancellation).ConfigureAwait(false);

        // A blank format selects the log message without a format value.
        if (string.IsNullOrWhiteSpace(option.Format))
        {
            Log.SuccessfulDownload(this.logger, LogLevel.Information, targetFilename, Environment.MachineName);
        }
        else
        {
            Log.SuccessfulDownloadWithFormat(this.logger, LogLevel.Information, targetFilename,
                Environment.MachineName, option.Format);
        }

        // When Format is null the text shows "<EMPTY>"; the caller sends this message as the
        // processed note.
        return ($"downloaded to '{targetFilename}' on machine '{Environment.MachineName}' (Format: {option.Format ?? "<EMPTY>"})",
            false);
    }

    /// <summary>
    /// A missing OutputDir means the current working directory; relative paths are resolved against
    /// it by GetFullPath.
    /// </summary>
    private string GetOrCreateTargetDirectory(DownloadDocumentsOptionBase option)
    {
        var targetDir = Path.GetFullPath(option.OutputDir ?? ".");
        Logger.LogInformation("Using target folder: {Folder}", targetDir);
        if (!Directory.Exists(targetDir))
        {
            Directory.CreateDirectory(targetDir);
        }

        return targetDir;
    }
}
