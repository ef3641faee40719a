/*
 * Uploads PDF files to a tenant. UploadDocumentsAsync resolves the input path, chooses single-file
 * or directory mode, builds one API client and hands each file to ProcessFileAsync.
 * ProcessFileAsync opens the file and either uploads it, deleting it afterwards when asked, or, in
 * test mode, only logs. No ExecuteSafeAsync wrapper is used here, so exceptions reach the caller.
 */
namespace SolriNix.Flowwer.ConsoleApp.Services
{
    using SolriNix.Flowwer.Basic.RestAPI.F2API;
    using SolriNix.Flowwer.ConsoleApp.Options;
    using Microsoft.Extensions.Logging;

    public class UploadDocumentsService : ServiceBase
    {
        public UploadDocumentsService(F2ApiClientFactory clientFactory, ILogger<UploadDocumentsService> logger)
            : base(clientFactory, logger)
        {
        }

        public async Task<int?> UploadDocumentsAsync(UploadDocumentsOption option, CancellationToken cancellation = default)
        {
            // A missing input defaults to the current directory; relative paths resolve against
            // the working directory.
            string fullInputPath = Path.GetFullPath(option.InputDir ?? ".");
            this.Logger.LogDebug("Full-Path is: '{FullPath}'", fullInputPath);

            // Check if the provided input is a single file or directory
            bool singleFile;
            // The path is checked before any client is built, so a bad path throws
            // FileNotFoundException without contacting the API.
            if (File.Exists(fullInputPath))
            {
                singleFile = true;
            }
            else if (Directory.Exists(fullInputPath))
            {
                singleFile = false;
            }
            else
            {
                throw new FileNotFoundException("Input does not exist!");
            }

            using var scope = this.Logger.BeginScope(option.BuildScope());

            var client = await option.BuildApiClientAsync(this.ClientFactory, this.Logger, option);

            if (singleFile)
            {
                await this.ProcessFileAsync(fullInputPath, client, option, cancellation);
                this.Logger.LogInformation("Upload done (SingleFile-Mode).");
                // Single-file mode returns 1 whatever the file's extension; only directory mode
                // filters for PDFs.
                return 1;
            }

            int processedCount = 0;

            // Process all PDF files in the directory
            this.Logger.LogDebug("Enumerating directory '{FullName}' using pattern '{SearchPattern}'...", fullInputPath, "*.pdf");
            // Only top-level files matching *.pdf are taken and subfolders are skipped; an empty
            // folder gives a result of 0.
            var directoryFiles = Directory.GetFiles(fullInputPath, "*.pdf", new EnumerationOptions
            {
                RecurseSubdirectories = false,
            });

            // Files are handled one at a time; an exception on one file ends the method, and files
            // uploaded before it stay uploaded.
            foreach (var filePath in directoryFiles)
            {
                await this.ProcessFileAsync(filePath, client, option, cancellation);
                // Counted in test mode too, since ProcessFileAsync returns normally when it skips
                // the upload.
                processedCount++;
            }

            this.Logger.LogInformation("Upload of {ProcessedCount} file(s) done (Directory-Mode).", processedCount);
            return processedCount;
        }

        private async Task ProcessFileAsync(string filePath, F2ApiClient client, UploadDocumentsOption option, CancellationToken cancellation)
        {
            this.Logger.LogInformation("Processing {FilePath}...", filePath);

            // Extract the file name
            string fileName = Path.GetFileName(filePath);

            // Read the file into a stream
            await using var fs = new FileStream(filePath ?? throw new ArgumentNullException(nameof(filePath)), FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete);
            // The file is opened even in test mode, so an unreadable file still fails; nothing is
            // uploaded or deleted.
            if (option.Test)
            {
                string msg = $"Skipping upload{(option.DeleteAfter ? " and delete-after " : " ")}because {nameof(option.Test)}-option is set.";
                this.Logger.LogInformation(msg);
            }
            else
            {
                // Upload the file as a DocumentUpload
                var result = await client.UploadDocumentAsync(fs, fileName, "application/pdf", cancellation, option.FlowId);

                this.Logger.LogInformation("Upload successful, created ElementId is: {ElementId}", result.ElementId);

                // Deletion follows only a returned upload; FileShare.Delete on the still-open
                // stream is what lets File.Delete succeed while fs is open.
                if (option.DeleteAfter)
                {
                    this.Logger.LogInformation("DeleteAfter is set, deleting file...");
                    File.Delete(filePath);
                }
            }
        }
    }
}
