/*
 * Constants for API route segments, header names and form field names, grouped in nested classes
 * by resource, plus a few builders that join them into relative URLs with Flurl. Every builder
 * starts from ApiBase and ActualApiVersion, so built routes look like /api/v1/{segment}/..., and
 * changing those two constants moves every built route at once. The Download builders all go
 * through the private BaseUrl and DownloadBaseUrl helpers, which add the document id, the action
 * slug, an optional file name and an optional uniqueId, in that order. Tenant holds the only
 * runtime value, a GUID created once per process.
 */
using System.Net.Http;
using Flurl;
using SolriNix.Flowwer.Enums;
using SolriNix.Flowwer.GuardedKeys;
using SolriNix.Flowwer.IdProviders;
using System.Diagnostics.CodeAnalysis;


namespace SolriNix.Flowwer.Constants
{
    public static class ApiSlugs
    {
        public const string MagicUsernameForApiTokenUser = "UseApiToken";
        public const string ApiSegment = "api";
        /// <summary>
        /// ApiSlugs is ApiSegment with a leading slash; every builder starts a new Url from it, so
        /// built URLs are root-relative paths with no host.
        /// </summary>
        public const string ApiBase = "/api";
        public const string ActualApiVersionValue = "1";
        /// <summary>
        /// Const concatenation gives "v1"; each builder appends it as the segment right after /api.
        /// </summary>
        public const string ActualApiVersion = "v" + ActualApiVersionValue;

        public const string HostQueryParamMobileMode = "MobileMode";
        public const string HostQueryParamRequestCustomSchemeUpload = "RequestCustomSchemeUpload";
        public const string ExplorerQueryParamPreset = "preset";
        public const string AppSlug = "app";
        public const string ZipSlug = "zip";

        public const string FlowwerApiTokenHeaderName = "X-FLOWWER-ApiKey";
        /// <summary>
        /// Passing true to Obsolete makes any use a compile error rather than a warning; the value
        /// is the same string as FlowwerApiTokenHeaderName.
        /// </summary>
        [Obsolete("Use FlowwerApiTokenHeaderName", true)]
        public const string F2ApiTokenHeaderName = "X-FLOWWER-ApiKey";
        public const string FLOWWERApiInstanceIdHeaderName = "X-FLOWWER-InstanceId";
        public const string FlowwerApiOTTHeaderName = "X-DORTAREN-OTT";

        public const string Reduced = "reduced";
        public static class Csv
        {
            public const string Segment = "csv";

            public const string DownloadSlug = "download";
            public const string DownloadReportingSlug = "downloadreporting";
            public const string DownloadReportingForIdsSlug = "downloadreportingforids";
            public const string DownloadReceiptSplittingReportSlug = "downloadreceiptsplittingreport";
            public const string ExportSupplierDataSlug = "exportsupplierdata";

            public const string QueryParamAccessToken = "accessToken";

            /// <summary>
            /// Yields /api/v1/csv/downloadreportingforids?accessToken=&lt;guid&gt;; the Flurl Url
            /// converts implicitly to the string return type.
            /// </summary>
            public static string BuildDownloadReportingForIdsUri(Guid accessToken) =>
                new Url(ApiBase)
                    .AppendPathSegments(ActualApiVersion, Segment, DownloadReportingForIdsSlug)
                    .SetQueryParam(QueryParamAccessToken, accessToken);

            /// <summary>
            /// Same shape as the method above with the receipt splitting slug; both use this
            /// class's camel-case accessToken key, not the PascalCase
            /// Download.QueryParam.AccessToken.
            /// </summary>
            public static string BuildDownloadReceiptSplittingReportUri(Guid accessToken) =>
                new Url(ApiBase)
                    .AppendPathSegments(ActualApiVersion, Segment, DownloadReceiptSplittingReportSlug)
                    .SetQueryParam(QueryParamAccessToken, accessToken);
        }
        public static class Download
        {
            public const string Segment = "download";

            public const string CombifileSlug = "combifile";
            public const string DownloadSlug = "download";
            public const string DownloadAndSetProcessedSlug = "downloadandsetprocessed";
            public const string DownloadDocumentsZipSlug = "downloaddocumentszip";
            public const string LogsSlug = "logs";
            public const string PageSlug = "page";


            public const string CreatePdfQueryParam = "createpdf";
            public const string ExpectedBytesQueryParam = "expectedBytes";
            public const string UniqueIdQueryParam = "uniqueId";

            /// <summary>
            /// For a document id that prints as 12 and file "a b.pdf" this gives
            /// /api/v1/download/12/download/a%20b.pdf?uniqueId=&lt;guid&gt;; Flurl drops a query
            /// parameter whose value is null, so attachmentId appears only when given.
            /// </summary>
            public static string BuildDownloadUri(DocumentId documentId, Guid uniqueId, string filename,  int? attachmentId = null) =>
                DownloadBaseUrl(documentId, DownloadSlug, uniqueId, filename)
                    .SetQueryParam("attachmentId", attachmentId);

            /// <summary>
            /// Builds /api/v1/download/downloaddocumentszip with four keys from
            /// Download.QueryParam; none of the values can be null, so all four are always present,
            /// the enum and bools in their string form.
            /// </summary>
            public static string BuildDownloadDocumentsZipUri(Guid accessToken, ExportTargetType exportTargetType, bool skipSetProcessed, bool withAttachments) =>
                BaseUrl().AppendPathSegment(DownloadDocumentsZipSlug)
                    .SetQueryParam(QueryParam.AccessToken, accessToken)
                    .SetQueryParam(QueryParam.Format, exportTargetType)
                    .SetQueryParam(QueryParam.SkipSetProcessed, skipSetProcessed)
                    .SetQueryParam(QueryParam.WithAttachments, withAttachments);

            /// <summary>
            /// Id and unique id come from the one IWithDocumentUniqueId; a null createPdf leaves
            /// the createpdf parameter out.
            /// </summary>
            public static string BuildLogsUri(IWithDocumentUniqueId doc, bool? createPdf = null) =>
                DownloadBaseUrl(doc.DocumentId, LogsSlug, doc.UniqueId)
                    .SetQueryParam(CreatePdfQueryParam, createPdf);

            /// <summary>
            /// The unique id goes into the path as the file name segment rather than the uniqueId
            /// query, because uniqueId: null skips that branch in DownloadBaseUrl; the correlation
            /// token is written in format N (32 hex digits, no hyphens) and left out when null.
            /// </summary>
            public static string BuildDownloadAndSetProcessedUrl(DocumentId documentId, Guid uniqueId, bool withAttachments, bool skipSetProcessed, Guid? correlationToken) =>
                DownloadBaseUrl(documentId, DownloadAndSetProcessedSlug, uniqueId: null, filename:uniqueId.ToString())
                    .SetQueryParam(QueryParam.WithAttachments, withAttachments) // ohne Slug spricht der Frontend direkt den Server an und liefert auch das PDF aus der Datenbank
                    .SetQueryParam(QueryParam.SkipSetProcessed, skipSetProcessed)
                    .SetQueryParam("correlationToken", correlationToken?.ToString("N")); //mit Slug spricht er direkt den API-Server an, der kann im SelfHost dieselbe Datenbank ansprechen, direkt in der Cloud aber nicht 

            /// <summary>
            /// The short overload yields
            /// /api/v1/download/{documentId}/combifile?uniqueId=&lt;guid&gt;; the longer one parses
            /// that string back into a Url and adds Format, WithLogs and WithAttachments.
            /// </summary>
            public static string BuildDownloadCombifileUri(IWithDocumentUniqueId doc) => DownloadBaseUrl(doc.DocumentId, CombifileSlug, doc.UniqueId);
            public static string BuildDownloadCombifileUri(IWithDocumentUniqueId doc,string format, bool withLogs,  bool withAttachments) =>
                BuildDownloadCombifileUri(doc)
                    .SetQueryParam(QueryParam.Format, format)
                    .SetQueryParam(QueryParam.WithLogs, withLogs)
                    .SetQueryParam(QueryParam.WithAttachments, withAttachments);


            /// <summary>
            /// Builds /api/v1/download/{documentId}/{actionSlug}, then an optional file name
            /// segment, then an optional uniqueId query; a null, empty or whitespace file name is
            /// skipped entirely.
            /// </summary>
            private static Url DownloadBaseUrl(DocumentId documentId, string actionSlug, Guid? uniqueId =null, string? filename = null)
            {
                var url = BaseUrl().AppendPathSegments(documentId, actionSlug);
                if (!string.IsNullOrWhiteSpace(filename))
                {
                    // fullyEncode true escapes reserved characters such as '/', so the whole file
                    // name stays one path segment; the return value can be dropped because Flurl
                    // changes the Url in place.
                    url.AppendPathSegment(filename, true);
                }

                // The pattern unwraps the nullable Guid; with null no uniqueId parameter is added.
                if (uniqueId is { } id)
                {
                    url.SetQueryParam(UniqueIdQueryParam, id);
                }

                return url;
            }

            /// <summary>
            /// Each call returns a fresh Url for /api/v1/download, so the in-place changes in
            /// DownloadBaseUrl never leak between builders.
            /// </summary>
            private static Url BaseUrl() => new Url(ApiBase).AppendPathSegments(ActualApiVersion, Download.Segment);

            public static class QueryParam
            {
                /// <summary>
                /// Used by BuildDownloadDocumentsZipUri, BuildDownloadAndSetProcessedUrl and the
                /// longer combifile overload.
                /// </summary>
                public const string AccessToken = "AccessToken";
                public const string Format = "Format";
                public const string SkipSetProcessed = "SkipSetProcessed";
                public const string WithLogs = "WithLogs";
                public const string WithAttachments = "WithAttachments";
            }
        }
        public static class Tenant
        {
            /// <summary>
            /// Guid.NewGuid runs once, when Tenant is first initialized, so the value stays fixed
            /// within one process and differs between processes.
            /// </summary>
            public static readonly Guid InstanceGuidValue = Guid.NewGuid();
            /// <summary>
            /// Format N writes 32 hex digits without hyphens: tenant "t1" yields
            /// SelfTenantCheck/&lt;32 hex digits&gt; (t1).
            /// </summary>
            public static string BuildExpectedUserAgent(string tenantName) => $"SelfTenantCheck/{InstanceGuidValue:N} ({tenantName})";

            public static string BuildInstanceGuidUri(string fullDomainName)
            {
                var path = new Url(ApiBase).AppendPathSegments(ActualApiVersion, Segment, InstanceGuid);
                return $"https://{fullDomainName}{path}";
            }
            public const string Segment = "tenant";
            public const string Info = "info";
            public const string ServerInfo = "serverinfo";
            public const string TenantName = "tenantname";
            public const string InstanceGuid = "instanceguid";
            public const string Statistics = "statistics";
            public const string Setup = "setup";
            public const string MigrateData = "migratedata";
            public const string UrgentUpdateShutdown = "urgentupdateshutdown";
            public const string HouseKeeping = "housekeeping";
            public const string BeaconTest = "beacontest";
            public const string ErrorTest = "errortest";

        }
        public static class Auth
        {
            public const string Segment = "auth";
            public const string Token = "token";
            public const string HeaderForUsername = "username";
            public const string HeaderForPassword = "password";
            public const string UseToken = "usetoken";
        }
        /// <summary>
        /// Obsolete without the error flag only raises a warning where this class is used.
        /// </summary>
        [Obsolete("Use Auth")]
        public static class Authorization
        {
            public const string Segment = "authorization";
        }
        public static class Companies
        {
            public const string Segment = "companies";
            public const string ActiveFlowsSlug = "activeflows";
            public const string StatisticsSlug = "statistics";

        }
        public static class Design
        {
            public const string Segment = "design";
            public const string Content = "content";
            public const string Manifest = "manifest";
        }
        public static class Documents
        {
            public const string Segment = "documents";

            public const string AccountingCommentSlug = "accountingcomment";
            public const string AllSlug = "all";
            public const string AnnotationsSlug = "annotations";
            public const string ApproveSlug = "approve";
            public const string ApprovedSlug = "approved";
            public const string AssignFlowSlug =  "assignflow";
            public const string ByTargetStateSlug =  "bytargetstate";
            public const string DatevDocumentTypeSlug =  "datevdocumenttype";
            public const string InvolvedSlug =  "involved";
            public const string InvoiceNumberSlug = "invoicenumber";
            public const string JsonPatchSlug = "jsonpatch";
            public const string ProcessedSlug =  "processed";
            public const string ReactivateRejectedSlug =  "reactivaterejected";
            public const string ReceiptSplitsSlug = "receiptsplits";
            public const string RejectSlug = "reject";
            public const string RejectedSlug =  "rejected";
            public const string SignableSlug =  "signable";
            public const string StartApprovalSlug = "startapproval";
            public const string TargetStateSlug =  "targetstate";
            public const string UnassignedSlug =  "unassigned";

            public const string QueryParamFlowwId = "flowwid";
        }
        public static class Flows
        {
            public const string Segment = "flowws";
        }
        public static class ReceiptSplittingReport
        {
            public const string Segment = "receiptsplittingreport";
            public const string CostCenters = "costcenters";
            public const string Accounts = "accounts";
            public const string Report = "report";
        }
        public static class SpecializedDocument
        {
            public const string Segment = "specializeddocument";

            public const string EnvelopeChangeNotification = "envelopechangenotification";
            public const string ToggleTargetStateSlug = "toggletargetstate";
            public const string InitialAnalysis = "initialanalysis";
            public const string DataPrediction = "predictdata";
            public const string IngestionSource = "ingestionsource";
            public const string MailProcessing = "mailprocessing";
            public const string StartPendingApproval = "startpendingapproval";
        }

        public static class StagedDocument
        {
            public const string Segment = "stageddocument";
        }

        [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "F2")]
        public static class Upload
        {
            public const string Segment = "upload";

            public const string Multipart = "multipart";
            public const string FormfieldFlowwId = "flowwid";
            public const string FormfieldCompanyId = "companyid";
            public const string FormfieldFile = "file";



            public const string OTT = "ott";
        }

        public static class Users
        {
            public const string Segment = "users";


            /// <summary>
            /// Fuer Instanzmigrationn
            /// </summary>
            public const string UsersSlug = "users";
        }
        public static class Xml
        {
            public const string Segment = "xml";
        }
    }
}
