#nullable enable

using SolriNix.FlurlExtensions;
using SolriNix.FrameworkExtensions;
using SolriNix.Flowwer.Enums;
using SolriNix.Flowwer.SDK;
using SolriNix.Flowwer.SDK.TransportModels;
using Flurl;
using Flurl.Http;
using Flurl.Http.Configuration;
using Flurl.Http.Content;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.Extensions.Logging;
using Microsoft.Net.Http.Headers;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using static Flurl.Http.ResponseExtensions;

namespace SolriNix.Flowwer.Basic.RestAPI.F2API;

public class F2ApiClient
{
    public const string Version = "1";

    private static readonly string[] apiVersionNeutralControllerSlugs = { "stageddocument", "design" };

    private static int DefaultRetryCount = 10;

    private readonly ILogger logger;
    private readonly string      agentString;
    private readonly int?        maxRetryCount;
    private readonly Action<FlurlCall>? afterCall;
    private readonly string      instanceId;
    private readonly HttpClient  httpClient;

    protected internal F2ApiClient( string baseApiControllerUri, string apiToken, ILogger<F2ApiClient> logger, string agentString, Guid? instanceId, bool ignoreCertificateErrors = false, int? maxRetryCount = null, Action<FlurlCall>? afterCall = null )
    {
        BaseApiControllerUri = baseApiControllerUri;
        ApiToken             = apiToken;
        this.logger          = logger;
        this.agentString     = agentString;
        this.maxRetryCount   = maxRetryCount;
        this.instanceId      = (instanceId ?? Guid.NewGuid()).ToString();
        this.afterCall       = afterCall;

        var httpClientFactory = new DefaultHttpClientFactory();
        var handler           = (HttpClientHandler)httpClientFactory.CreateMessageHandler();

        if ( ignoreCertificateErrors )
        {
            handler.ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => true;
        }

        httpClient = httpClientFactory.CreateHttpClient(handler);
    }

    public string BaseApiControllerUri { get; }

    public string ApiToken { get; }

    /// <summary>
    /// Retries of each call while the server is offline: the configured count, else 10.
    /// </summary>
    public int Retries => maxRetryCount ?? DefaultRetryCount;

    #region methods which use background works on the helper
    /// <summary>
    /// This method must not be used anymore, since the introduction of TargetState-Postback! Use <see cref="ApplyDocumentTargetStateAsync"/> instead.
    /// </summary>
    /// <param name="targetStatePatch"></param>
    /// <returns></returns>
    [Obsolete("Use ApplyDocumentTargetStateAsync")]
    public Task ToggleDocumentTargetStateAsync( DocumentTargetStatePatch targetStatePatch )
    {
        return BuildRequest("specializeddocument", "toggletargetstate")
            .WithRetry ( f => f.PostJsonAsync( targetStatePatch ), Retries )
            .HandleWebApiExceptionsAsync ();
    }

    #endregion

    #region methods which mainly interact with document.

    /// <summary>
    /// Upload the data to F2-Server.
    /// </summary>
    /// <param name="documentData">the document itself in a stream</param>
    /// <param name="filename">the name of the document, e.g. 'invoice123.pdf'</param>
    /// <param name="mediaType">the filetype of the document, e.g. 'application/msword', 'application/pdf','image/png','image/jpeg','image/tiff'</param>
    /// <param name="cancellation">special cancellation instructions</param>
    /// <param name="flowId">the FlowId for direct approval</param>
    /// <returns></returns>
    public async Task<DocumentUploadResult> UploadDocumentAsync( Stream documentData, string filename, string mediaType = "application/pdf", CancellationToken cancellation = default, int? flowId = null )
    {
        // Each attempt disposes the stream it sends and keeps its multipart boundary on the request,
        // so a retry sends a fresh copy of the document under a cleared Content-Type.
        var document = new MemoryStream();
        await documentData.CopyToAsync( document, cancellation );
        return await BuildRequest("upload", "multipart")
            .WithTimeout( TimeSpan.FromMinutes(20) )
            .WithRetry ( f => f.WithHeader( HeaderNames.ContentType, null ).PostMultipartAsync( mp =>
                                                    {
                                                        mp.AddFile( "file", new MemoryStream( document.ToArray() ), filename, mediaType );

                                                        // ReSharper disable once AccessToModifiedClosure
                                                        if( flowId.HasValue )
                                                            mp.AddJson("flowwid", flowId );
                                                    }, cancellation ), Retries )
            .ReceiveJson<DocumentUploadResult>()
            .HandleWebApiExceptionsAsync ();
    }

    public async Task<(byte[] data, string filename)> DownloadDocumentAsync( long documentId, bool withLogs, bool? withAttachments = null, string? format = null, CancellationToken cancellation = default )
    {
        using var response = await StartDownloadDocumentAsync(documentId, withLogs, withAttachments, format, null, cancellation)
                        .HandleWebApiExceptionsAsync();

        // We prepare our F2Server in the outputting-method of the Combi-File to have a correct
        // FileName within Content-Disposition-Header!
        if( !response.Headers.TryGetFirst(HeaderNames.ContentDisposition, out var dispositionValue) )
            throw new Exception("Missing ContentDisposition-Header!");

        var header   = System.Net.Http.Headers.ContentDispositionHeaderValue.Parse(dispositionValue);
        // ReSharper disable once RedundantSuppressNullableWarningExpression
        var filename = header.FileNameStar ?? header.FileName?.Trim('"') ?? throw new Exception("FileName expected in ContentDisposition-Value!");
        var data     = await response.GetBytesAsync();

        return( data, filename );
    }

    public Task<byte[]> DownloadDocumentBytesAsync( long documentId, bool withLogs, bool? withAttachments = null, string? format = null, CancellationToken cancellation = default )
    {
        return StartDownloadDocumentAsync(documentId, withLogs, withAttachments, format, null, cancellation)
           .ReceiveBytes()
           .HandleWebApiExceptionsAsync();
    }

    public Task<byte[]> DownloadDocumentBytesAsync( DocumentStatusInfo document, bool withLogs, bool? withAttachments = null, string? format = null, CancellationToken cancellation = default )
    {
        return StartDownloadDocumentAsync( document, withLogs, withAttachments, format, cancellation )
              .ReceiveBytes()
              .HandleWebApiExceptionsAsync();
    }

    public Task<IFlurlResponse> DownloadDocumentAsync( DocumentStatusInfo document, bool withLogs, bool? withAttachments = null, string? format = null, CancellationToken cancellation = default )
    {
        return StartDownloadDocumentAsync( document, withLogs, withAttachments, format, cancellation );
    }
    #endregion

    #region special tenant state handling
    /// <summary>
    /// Gets the tenant name of the F2-Server-Tenant.
    /// Starting with F2-Server Version 144.03.03 this doesn't need an API-Token anymore!
    /// </summary>
    /// <param name="cancellation">special cancellation instructions</param>
    /// <returns>F2-Server annex tenant name</returns>
    public Task<string> GetTenantNameAsync( CancellationToken cancellation = default )
    {
        return BuildRequest("tenant","tenantname")
            .WithRetry ( f => f.GetAsync( cancellation ), Retries )
            .ReceiveJson<string>()
            .HandleWebApiExceptionsAsync ();
    }

    /// <summary>
    /// Shall only be used for developer complaints!
    /// Not for production use!
    ///
    /// Gets the state of the connection
    /// </summary>
    /// <param name="cancellation">special cancellation instructions</param>
    public Task<bool> GetInfoAsync( CancellationToken cancellation = default )
    {
        return BuildRequest("tenant","info")
            .WithRetry ( f => f.GetAsync( cancellation ), Retries )
            .ReceiveJson<bool>()
            .HandleWebApiExceptionsAsync ();
    }

    /// <summary>
    /// Gets the server info of the SQL Server the tenant user is connected to
    /// </summary>
    /// <param name="cancellation">special cancellation instructions</param>
    /// <param name="maxRetries">specific number of retries in case of error, default value is 10</param>
    /// <param name="customTimeout">custom timeout for the request</param>
    /// <returns></returns>
    public Task<ServerInfo> GetServerInfoAsync(CancellationToken cancellation = default, int maxRetries = 10, TimeSpan? customTimeout = null)
    {
        var request = BuildRequest("tenant", "serverinfo");
        if (customTimeout != null)
            request.WithTimeout( customTimeout.Value );

        return request.WithRetry ( f => f.GetAsync( cancellation ), maxRetries)
            .ReceiveJson<ServerInfo>()
            .HandleWebApiExceptionsAsync ();
    }

    #endregion

    #region special F2-Server command 
    /// <summary>
    /// Gets all companies of the database behind the F2-Server-Tenant that have valid flows!
    /// </summary>
    /// <param name="cancellation">special cancellation instructions</param>
    /// <returns>An array of CompanyInfo where a valid flow exists for each company. Empty array if no such company has been found</returns>
    public async Task<CompanyInfo[]> GetAllCompaniesWithValidFlowsAsync( CancellationToken cancellation = default )
    {
        var result =  await BuildRequest("companies","activeflows")
                           .WithRetry ( f => f.GetAsync( cancellation ), Retries )
                           .ReceiveJson<CompanyInfo[]>()
                           .HandleWebApiExceptionsAsync ();

        foreach( var company in result )
            company.BackReferenceFlows();

        return result;
    }

    /// <summary>
    /// Gets the userinfo of the F2-Tenant-User.
    /// </summary>
    /// <param name="cancellation">special cancellation instructions</param>
    /// <returns>Userinfo of the F2-Tenant-User</returns>
    public Task<CurrentFlowwerUserInfo> GetUserAsync( CancellationToken cancellation = default )
    {
        return BuildRequest("users")
              .WithRetry ( f => f.GetAsync( cancellation ), Retries )
              .ReceiveJson<CurrentFlowwerUserInfo>()
              .HandleWebApiExceptionsAsync ();
    }

    /// <summary>
    /// Gets all connected users of all connected companies of the tenant
    /// </summary>
    /// <param name="cancellation">special cancellation instructions</param>
    /// <returns>Connection-Informtaion of real F2-Users</returns>
    public Task<FlowwerUserInfo[]> GetAllUsersAsync( CancellationToken cancellation = default )
    {
        return BuildRequest("users","users")
              .WithRetry ( f => f.GetAsync( cancellation ), Retries )
              .ReceiveJson<FlowwerUserInfo[]>()
              .HandleWebApiExceptionsAsync ();
    }
    #endregion

    #region special command helpers
    public IFlurlRequest BuildCustomRequest( string controllerSlug, params object[] pathSegments )
    {
        return BuildRequest(controllerSlug, pathSegments);
    }

    protected Task<IFlurlResponse> StartDownloadDocumentAsync( DocumentStatusInfo document, bool withLogs, bool? withAttachments = null, string? format = null, CancellationToken cancellation = default )
    {
        return StartDownloadDocumentAsync( document.DocumentId, withLogs, withAttachments, format, document.UniqueId, cancellation );
    }

    protected Task<IFlurlResponse> StartDownloadDocumentAsync( long documentId, bool withLogs, bool? withAttachments = null, string? format = null, Guid? uniqueId = null, CancellationToken cancellation = default )
    {
        var request = BuildRequest("download", documentId, "combifile")
                     .SetQueryParam("WithLogs",        withLogs, NullValueHandling.Ignore)
                     .SetQueryParam("WithAttachments", withAttachments, NullValueHandling.Ignore)
                     .SetQueryParam("Format",          format, NullValueHandling.Ignore);

        if( uniqueId.HasValue )
            request.SetQueryParam( "uniqueId", uniqueId.Value );

        return request.WithRetry ( f => f.GetAsync( cancellation, HttpCompletionOption.ResponseHeadersRead ), Retries )
                      .HandleWebApiExceptionsAsync ();
    }

    protected IFlurlRequest BuildRequest( string controllerSlug, params object[] pathSegments )
    {
        string? urlPrefix = null;
        if( !apiVersionNeutralControllerSlugs.Contains(controllerSlug) )
            urlPrefix = BaseApiControllerUri.AppendPathSegment("v1", false);

        var request = (urlPrefix ?? BaseApiControllerUri)
                     .WithHeader("X-FLOWWER-ApiKey", ApiToken)
                     .WithHeader(HeaderNames.UserAgent, agentString)
                     .WithHeader("X-FLOWWER-InstanceId", instanceId)
                     .WithClient(new FlurlClient(httpClient).Configure(settings =>
                                                                       {
                                                                           if( afterCall is not null )
                                                                               settings.AfterCall = afterCall;
                                                                       }));

        request.AppendPathSegment( controllerSlug )
               .AppendPathSegments ( pathSegments );

        return request;
    }
    #endregion

    #region special helpers to deal with received document formats
    public Task<List<DocumentStatusInfo>> GetApprovedDocumentsAsync( int? flowId = null, CancellationToken cancellation = default )
    {
        var request = BuildRequest("documents","approved")
                     .SetQueryParam("flowwid", flowId, NullValueHandling.Ignore)
                     ;

        return GetDocumentsAsync( request, cancellation );
    }

    public Task<List<DocumentStatusInfo>> GetDocumentsByTargetStateAsync( DocumentTargetState targetState, CancellationToken cancellation = default )
    {
        var request = BuildRequest("documents", "bytargetstate");

        return PostAndReceiveDocumentsAsync( request, targetState, cancellation );
    }

    public Task SetDocumentProcessedAsync( DocumentStatusInfo document, string? jobId, CancellationToken cancellation = default )
    {
        return SetDocumentProcessedAsync( document.DocumentId, jobId, cancellation );
    }

    #endregion

    #region special document commands
    public Task ChangeDocumentCommentAsync( long documentId, string? newComment, CancellationToken cancellation = default )
    {
        return BuildRequest("documents", documentId, "annotations")
              .WithRetry ( f => f.PatchJsonAsync( newComment ?? string.Empty, cancellation ), Retries )
              .HandleWebApiExceptionsAsync ();
    }

    public Task AddDocumentUserCommentAsync( long documentId, string? comment, CancellationToken cancellation = default )
    {
        return BuildRequest("documents", documentId, "annotations")
              .WithRetry ( f => f.PostJsonAsync( comment, cancellation ), Retries )
              .HandleWebApiExceptionsAsync ();
    }

    public Task ApproveDocumentAsync( long documentId, ApproveDocumentData approveDocumentData, CancellationToken cancellation = default )
    {
        return BuildRequest("documents",documentId,"approve")
              .WithRetry ( f => f.PostJsonAsync( approveDocumentData, cancellation ), Retries )
              .HandleWebApiExceptionsAsync ();
    }

    public Task RejectDocumentAsync( long documentId, string rejectReason, CancellationToken cancellation = default )
    {
        return BuildRequest("documents",documentId,"reject")
              .WithRetry ( f => f.PostJsonAsync( rejectReason, cancellation ), Retries )
              .HandleWebApiExceptionsAsync ();
    }

    public Task ReactivateRejectedDocumentAsync( long documentId, string? comment, bool removeAllSignments, CancellationToken cancellation = default )
    {
        return BuildRequest("documents", documentId, "reactivaterejected")
              .SetQueryParam("removeAllSignments", removeAllSignments, NullValueHandling.Ignore)
              .WithRetry ( f => f.PostJsonAsync( comment, cancellation ), Retries )
              .HandleWebApiExceptionsAsync ();
    }

    public Task DeleteDocumentAsync( long documentId, CancellationToken cancellation = default )
    {
        return BuildRequest("documents", documentId)
              .WithRetry ( f => f.DeleteAsync( cancellation ), Retries )
              .HandleWebApiExceptionsAsync ();
    }

    /// <summary>
    /// This method is DEPRECATED. Use Delete-Method with only documentId as argument.
    /// </summary>
    /// <param name="documentId"></param>
    /// <param name="expectedStatus">Usage doesn't matter anymore!</param>
    /// <param name="cancellation"></param>
    /// <returns></returns>
    [Obsolete("Use delete without expectedStatus")]
    // ReSharper disable once UnusedParameter.Local
    public Task DeleteDocumentAsync( long documentId, FlowwerStatus expectedStatus, CancellationToken cancellation = default )
    {
        return BuildRequest("documents", documentId)
              .WithRetry ( f => f.DeleteAsync( cancellation ), Retries )
              .HandleWebApiExceptionsAsync ();
    }

    public Task<DocumentStatusInfo> GetDocumentStatusAsync( long documentId, CancellationToken cancellation = default )
    {
        return BuildRequest("documents", documentId)
              .WithRetry ( f => f.GetAsync( cancellation ), Retries )
              .ReceiveJson<DocumentStatusInfo>()
              .HandleWebApiExceptionsAsync ();
    }

    public Task<DocumentStatusInfo> AssignDocumentToApprovalFlowwAsync( long documentId, int flowId, AssignDocumentToApprovalFlowwData data, CancellationToken cancellation = default )
    {
        return BuildRequest("documents", documentId, "assignflow", flowId)
              .WithRetry ( f => f.PostJsonAsync( data, cancellation ), Retries )
              .ReceiveJson<DocumentStatusInfo>()
              .HandleWebApiExceptionsAsync ();
    }

    public Task<bool> UpdateDocumentAsync( long documentId, EditableDocumentProperties patch, string? source = null, CancellationToken cancellation = default )
    {
        var request = BuildRequest("documents", documentId)
                     .SetQueryParam("source", source, NullValueHandling.Ignore);

        return request.WithRetry ( f => f.PatchJsonAsync( patch, cancellation ), Retries )
           .ReceiveJson<bool>()
           .HandleWebApiExceptionsAsync ();
    }

    public Task<List<DocumentStatusInfo>> GetAllDocumentsAsync( bool includeProcessed, bool includeDeleted, CancellationToken cancellation = default )
    {
        var request = BuildRequest("documents", "all")
                     .SetQueryParam("includeProcessed", includeProcessed, NullValueHandling.Ignore)
                     .SetQueryParam("includeDeleted",   includeDeleted,   NullValueHandling.Ignore)
                     ;

        return GetDocumentsAsync( request, cancellation );
    }

    public Task<List<DocumentStatusInfo>> GetUnassignedOrUnstartedDocumentsAsync( CancellationToken cancellation = default )
    {
        var request = BuildRequest("documents", "unassigned");

        return GetDocumentsAsync( request, cancellation );
    }

    public Task<List<DocumentStatusInfo>> GetRejectedDocumentsAsync( CancellationToken cancellation = default )
    {
        var request = BuildRequest("documents", "rejected");

        return GetDocumentsAsync( request, cancellation );
    }

    public Task<List<DocumentStatusInfo>> GetSignableDocumentsAsync( bool backupList, CancellationToken cancellation = default )
    {
        var request = BuildRequest("documents", "signable")
                     .SetQueryParam("backupList", backupList, NullValueHandling.Ignore);

        return GetDocumentsAsync( request, cancellation );
    }
        
    public Task<bool> JsonPatchDocumentAsync( long documentId, JsonPatchDocument patch, CancellationToken cancellation = default )
    {
        return BuildRequest("documents", documentId, "jsonpatch" )
              .WithRetry ( f => f.PatchJsonAsync( patch, cancellation ), Retries )
              .ReceiveJson<bool>()
              .HandleWebApiExceptionsAsync ();
    }

    public Task<bool> JsonPatchDocumentAsync<T>( long documentId, JsonPatchDocument<T> patch, CancellationToken cancellation = default ) where T : class
    {
        return BuildRequest("documents", documentId, "jsonpatch" )
              .WithRetry ( f => f.PatchJsonAsync( patch, cancellation ), Retries )
              .ReceiveJson<bool>()
              .HandleWebApiExceptionsAsync ();
    }

    public Task<string?> GetFinancialAccountingCommentAsync( long documentId, CancellationToken cancellation = default )
    {
        return BuildRequest("documents", documentId, "accountingcomment")
              .WithRetry( f => f.GetAsync( cancellation ), Retries )
              .ReceiveString()
              .HandleWebApiExceptionsAsync ();
    }

    /// <summary>
    /// Tries to start the document approval on a given document. This method will get multiple nominees for the first stage of the process,
    /// but depending on their stage1RejectCategory may or may not all be used. Even brokenly registered nominee data will be checked.
    /// If at least one nominee can be used (status "ok"), the approval won't be ended with "missing nominees". The deciding parameter for rejection
    /// is the ApprovalError-Property of the result, which will signal the reason,why the document couldn't find assigned nominees.
    /// </summary>
    /// <param name="documentId"></param>
    /// <param name="stage1NomineeGuids">the nominees, ordered by highest priority</param>
    /// <param name="cancellation"></param>
    /// <returns>the initialized approval process</returns>
    public Task<StartDocumentApprovalResult> StartDocumentApprovalAsync( long documentId, IReadOnlyCollection<Guid> stage1NomineeGuids, CancellationToken cancellation = default )
    {
        return BuildRequest ( "documents", documentId, "startapproval" )
              .WithRetry ( f => f.PostJsonAsync( new StartDocumentApprovalData { Stage1NomineeGuids = stage1NomineeGuids }, cancellation ), Retries )
              .ReceiveJson<StartDocumentApprovalResult>()
              .HandleWebApiExceptionsAsync ();
    }

    /// <summary>
    /// <see cref="SetDocumentProcessedAsync(long,string,CancellationToken)"/>
    /// </summary>
    /// <param name="documentId"></param>
    /// <param name="jobId"></param>
    /// <param name="cancellation"></param>
    /// <returns></returns>
    public Task SetDocumentProcessedAsync( long documentId, string? jobId, CancellationToken cancellation = default )
    {
        var documentProcessedInfo = new DocumentProcessedInfo { DocumentId = documentId, JobId = jobId };

        return BuildRequest("documents", "processed")
              .WithRetry ( f => f.PatchJsonAsync( documentProcessedInfo, cancellation ), Retries )
              .HandleWebApiExceptionsAsync ();
    }
    #endregion

    /// <summary>
    /// New method to be called insteaf of <see cref="ToggleDocumentTargetStateAsync"/>
    /// Helps that old and new versions of F2-ApiClient can interact with all F2-Server-versions in a correct state.
    /// </summary>
    /// <param name="targetStatePatch"></param>
    public Task ApplyDocumentTargetStateAsync( DocumentTargetStatePatch targetStatePatch )
    {
        return BuildRequest("documents", "targetstate")
            .WithRetry ( f => f.PatchJsonAsync( targetStatePatch ), Retries )
            .HandleWebApiExceptionsAsync ();
    }

    #region local helpers for documents
    /// <summary>
    /// Sends a request which is expected to return string output of DocumentStatusInfo[] and then processes each document that was received (using <see cref="ProcessReceivedDocs"/> method)
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellation"></param>
    /// <returns>A list of DocumentStatusInfo</returns>
    protected async Task<List<DocumentStatusInfo>> GetDocumentsAsync(IFlurlRequest request, CancellationToken cancellation = default)
    {
        var result = await request.WithRetry ( f => f.GetAsync( cancellation ), Retries )
            .ReceiveJson<DocumentStatusInfo[]>()
            .HandleWebApiExceptionsAsync ()
            .ConfigureAwait(false);

        return ProcessReceivedDocs(result);
    }

    /// <summary>
    /// Sends a POST request with given body data and expects string output of DocumentStatusInfo[] and then processes each document that was received (using <see cref="ProcessReceivedDocs"/> method)
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellation"></param>
    /// <returns>A list of DocumentStatusInfo</returns>
    protected async Task<List<DocumentStatusInfo>> PostAndReceiveDocumentsAsync( IFlurlRequest request, object data, CancellationToken cancellation = default )
    {
        var result = await request.WithRetry ( f => f.PostJsonAsync( data, cancellation ), Retries )
            .ReceiveJson<DocumentStatusInfo[]>()
            .HandleWebApiExceptionsAsync ()
            .ConfigureAwait(false);

        return ProcessReceivedDocs(result);
    }

    /// <summary>
    /// Establishes the unserializable parameters of a received <see cref="DocumentStatusInfo"/> and returns the correctly prepared list.
    /// </summary>
    private static List<DocumentStatusInfo> ProcessReceivedDocs(DocumentStatusInfo[] docs) {
        var list = new List<DocumentStatusInfo>(docs.Length);
        foreach (var doc in docs)
        {
            doc.EstablishUnserializableLinks();
            list.Add(doc);
        }

        return list;
    }
    #endregion

    #region special command for flows

    /// <summary>
    /// Gets the flow info by provided Flow ID
    /// </summary>
    /// <param name="flowId"></param>
    /// <param name="cancellation"></param>
    /// <returns>an instance of FlowInfo</returns>
    public Task<FlowInfo> GetFlowByIdAsync( int flowId, CancellationToken cancellation = default )
    {
        var request = BuildRequest("flowws", flowId);

        return GetFlowAsync( request, cancellation );
    }

    /// <summary>
    /// Sends a request which is expected to return string output of FlowInfo and then converts it to FlowInfo object
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellation"></param>
    /// <returns>an instance of FlowInfo</returns>
    protected async Task<FlowInfo> GetFlowAsync( IFlurlRequest request, CancellationToken cancellation = default )
    {
        return await request.WithRetry ( f => f.GetAsync( cancellation ), Retries )
            .ReceiveJson<FlowInfo>()
            .HandleWebApiExceptionsAsync ()
            .ConfigureAwait(false);
    }

    #endregion
}
