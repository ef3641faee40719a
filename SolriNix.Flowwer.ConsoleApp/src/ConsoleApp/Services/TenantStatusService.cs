/*
 * Reports how many documents a tenant has in a given state and returns that count with the tenant
 * name in a TenantStatusResult. GetStatusAsync counts approved documents and, in verbose mode,
 * logs each one. GetStatusExtendedAsync builds a target-state filter from the requested status and
 * either a floww id or a company id, then counts the matches. Both open a scope of the option
 * values and run their work inside ExecuteSafeAsync, so a failed call yields null instead of an
 * exception.
 */
namespace SolriNix.Flowwer.ConsoleApp.Services
{
    using SolriNix.Flowwer.ConsoleApp.Options;
    using Microsoft.Extensions.Logging;
    using SolriNix.Flowwer.Basic.RestAPI.F2API;

    public class TenantStatusResult
    {
        public string? TenantName { get; set; }
        /// <summary>
        /// In the extended query this holds the count for whichever status was requested, not only
        /// approved documents.
        /// </summary>
        public int ApprovedDocumentCount { get; set; }
    }

    public class TenantStatusService : ServiceBase
    {
        public TenantStatusService(F2ApiClientFactory clientFactory, ILogger<TenantStatusService> logger)
            : base(clientFactory, logger)
        {
        }

        public async Task<TenantStatusResult?> GetStatusAsync(TenantStatusOption option)
        {
            // This outer scope carries the option values, and ExecuteSafeAsync nests its
            // caller-name scope inside it.
            using var scope = this.Logger.BeginScope(option.BuildScope());

            return await this.ExecuteSafeAsync(option, async () =>
            {
                var client = await option.BuildApiClientAsync(this.ClientFactory, this.Logger, option);
                var documents = await client.GetApprovedDocumentsAsync();

                var res = new TenantStatusResult
                {
                    TenantName = option.Tenant,
                    ApprovedDocumentCount = documents.Count,
                };

                this.Logger.LogInformation("Status for {Tenant}: {ApprovedCount} Document(s) approved.", res.TenantName, res.ApprovedDocumentCount);

                // The count is logged either way; the per-document lines come only in verbose
                // mode.
                if (option.Verbose)
                {
                    foreach (var doc in documents)
                    {
                        // A document without a company or floww is shown as "-/-" rather than an
                        // empty name.
                        string companyName = doc.Company != null ? $"'{doc.Company.Name}'" : "-/-";
                        string flowwName = doc.Flow != null ? $"'{doc.Flow.Name}'" : "-/-";

                        this.Logger.LogInformation(
                            "[Verbose] {DocumentName} (#{DocumentId}) with status {DocumentCurrentStage} in floww {FlowwName} for company {CompanyName}",
                            doc.SimpleName,
                            doc.DocumentId,
                            doc.CurrentStage,
                            flowwName,
                            companyName);
                    }
                }

                return res;
            });
        }

        public async Task<TenantStatusResult?> GetStatusExtendedAsync(TenantStatusExtendedOption option)
        {
            using var scope = this.Logger.BeginScope(option.BuildScope());

            return await this.ExecuteSafeAsync(option, async () =>
            {
                var client = await option.BuildApiClientAsync(this.ClientFactory, this.Logger, option);
                // The requested DocumentStatus comes from the options and is passed into the
                // filter.
                var docState = new SDK.DocumentTargetState((SDK.DocumentTargetState.DownloadedTagXmlId, false), option.DocumentStatus);
                // The floww id takes precedence: when both ids are given, only FlowId is set, e.g.
                // FlowwId 7 with CompanyId 3 filters by floww 7 alone.
                if (option.FlowwId.HasValue)
                {
                    docState.FlowId = option.FlowwId;
                }
                else if (option.CompanyId.HasValue)
                {
                    docState.CompanyId = option.CompanyId;
                }

                var documents = await client.GetDocumentsByTargetStateAsync(docState);

                var res = new TenantStatusResult
                {
                    TenantName = option.Tenant,
                    ApprovedDocumentCount = documents.Count,
                };

                // The log message follows the same precedence, so it names the filter that was
                // actually applied.
                if (option.FlowwId.HasValue)
                {
                    this.Logger.LogInformation("Status for {Tenant}: {DocumentCount} Document(s) with status {DocumentStatus} in floww with id {FlowwId}.", res.TenantName, res.ApprovedDocumentCount, option.DocumentStatus, option.FlowwId);
                }
                else if (option.CompanyId.HasValue)
                {
                    this.Logger.LogInformation("Status for {Tenant}: {DocumentCount} Document(s) with status {DocumentStatus} in company with id {CompanyId}.", res.TenantName, res.ApprovedDocumentCount, option.DocumentStatus, option.CompanyId);
                }
                else
                {
                    this.Logger.LogInformation("Status for {Tenant}: {DocumentCount} Document(s) with status {DocumentStatus}.", res.TenantName, res.ApprovedDocumentCount, option.DocumentStatus);
                }

                return res;
            });
        }
    }
}
