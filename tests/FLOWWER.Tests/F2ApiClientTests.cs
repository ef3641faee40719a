/*
 * Exercises F2ApiClient against a local server started by StandIn.StartAsync. Each test builds its
 * client through F2ApiClientFactory over plain http and checks results both from the client and
 * through server.Store. Error cases surface as FlurlHttpException with the HTTP status code. Two
 * tests instead use a port with their own minimal endpoint, or with nothing listening, to observe
 * retries.
 */
using Flurl.Http;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.JsonPatch;
using SolriNix.Flowwer.Basic.RestAPI.F2API;
using SolriNix.Flowwer.Enums;
using SolriNix.Flowwer.SDK;
using SolriNix.Flowwer.SDK.TransportModels;
using SolriNix.FrameworkExtensions.Xml;

namespace FLOWWER.Tests;

/// <summary>The public calls of F2ApiClient against the F2 server stand-in.</summary>
public class F2ApiClientTests
{
    /// <summary>
    /// Retries are set to 0, so a failing call throws at once with its status. A wrong token passed
    /// here gives 401.
    /// </summary>
    private static F2ApiClient Client(StandIn server, string token = "sample-api-token")
        => new F2ApiClientFactory(new F2APIOptions { DefaultProtocol = "http://", RetryCount = 0 }).CreateClient(server.Tenant, token, "FLOWWER-TESTS");

    [Fact]
    public async Task DocumentListsFilterByState()
    {
        await using var server = await StandIn.StartAsync();
        var client = Client(server);

        var open = await client.GetAllDocumentsAsync(false, false);
        var everything = await client.GetAllDocumentsAsync(true, false);
        var unassigned = await client.GetUnassignedOrUnstartedDocumentsAsync();
        var signable = await client.GetSignableDocumentsAsync(false);
        var status = await client.GetDocumentStatusAsync(4);

        // Without the first flag, document 5 is left out. With it, all six documents come back.
        Assert.Equal([1L, 2, 3, 4, 6], open.Select(d => d.DocumentId));
        Assert.Equal(6, everything.Count);
        Assert.Equal("scan-3001.pdf", Assert.Single(unassigned).SimpleName);
        Assert.Equal(3, Assert.Single(signable).DocumentId);
        Assert.Empty(await client.GetRejectedDocumentsAsync());
        Assert.Equal(("credit-7.pdf", "Gutschriften", "Muster AG"), (status.SimpleName, status.Flow.Name, status.Company!.Name));
        // The status must survive a round trip through the Serialize and Deserialize extensions.
        Assert.Equal("credit-7.pdf", status.Serialize().Deserialize<DocumentStatusInfo>().SimpleName);
        var missing = await Assert.ThrowsAsync<FlurlHttpException>(() => client.GetDocumentStatusAsync(99));
        Assert.Equal(404, missing.StatusCode);
        var unauthorized = await Assert.ThrowsAsync<FlurlHttpException>(() => Client(server, "wrong").GetAllDocumentsAsync(true, true));
        Assert.Equal(401, unauthorized.StatusCode);
    }

    [Fact]
    public async Task ApprovalCommandsMoveDocumentsThroughTheStages()
    {
        await using var server = await StandIn.StartAsync();
        var client = Client(server);

        // The steps depend on each other and must stay in this order. Document 6 is assigned to
        // flow 10 and started, and a second start reports Success false. Approving at Stage1 moves
        // it to Stage2, so approving again at Stage1 gives 409. Rejecting records Stage2 as
        // StageBeforeRejected, and reactivating returns to Stage2. A second rejection is needed
        // before deleting, which then gives DeletedAfterRejection.
        var assigned = await client.AssignDocumentToApprovalFlowwAsync(6, 10, new AssignDocumentToApprovalFlowwData { Stage1NomineeGuids = [] });
        var started = await client.StartDocumentApprovalAsync(6, []);
        var startedTwice = await client.StartDocumentApprovalAsync(6, []);
        await client.ApproveDocumentAsync(6, new ApproveDocumentData { AtStage = FlowwerStatus.Stage1 });
        var wrongStage = await Assert.ThrowsAsync<FlurlHttpException>(() => client.ApproveDocumentAsync(6, new ApproveDocumentData { AtStage = FlowwerStatus.Stage1 }));
        await client.RejectDocumentAsync(6, "wrong amount");
        var rejected = await client.GetRejectedDocumentsAsync();
        await client.ReactivateRejectedDocumentAsync(6, "fixed", false);
        var reactivated = await client.GetDocumentStatusAsync(6);
        await client.RejectDocumentAsync(6, "again");
        await client.DeleteDocumentAsync(6);

        Assert.Equal("Eingangsrechnungen", assigned.Flow.Name);
        Assert.True(started.Success);
        Assert.False(startedTwice.Success);
        Assert.Equal(409, wrongStage.StatusCode);
        Assert.Equal(FlowwerStatus.Stage2, Assert.Single(rejected).StageBeforeRejected);
        Assert.Equal(FlowwerStatus.Stage2, reactivated.CurrentStage);
        Assert.Equal(FlowwerStatus.DeletedAfterRejection, server.Store.Find(6).Info.CurrentStage);
        Assert.DoesNotContain(await client.GetAllDocumentsAsync(true, false), d => d.DocumentId == 6);
        // Deleted documents only appear when the second flag of GetAllDocumentsAsync is true.
        Assert.Contains(await client.GetAllDocumentsAsync(true, true), d => d.DocumentId == 6);
    }

    [Fact]
    public async Task EditCommandsChangeTheDocument()
    {
        await using var server = await StandIn.StartAsync();
        var client = Client(server);
        var patch = new JsonPatchDocument();
        patch.Replace(nameof(DocumentStatusInfo.SupplierName), "Papier AG");

        // The update changes the comment and the total. The invoice number it does not touch stays
        // RE-1001.
        var updated = await client.UpdateDocumentAsync(1, new EditableDocumentProperties { FinancialAccountingComment = "book on 4400", Total = 119m }, "tests");
        var patched = await client.JsonPatchDocumentAsync(1, patch);
        var comment = await client.GetFinancialAccountingCommentAsync(1);
        await client.ChangeDocumentCommentAsync(1, "check");
        await client.AddDocumentUserCommentAsync(1, "done");
#pragma warning disable CS0618
        await client.ToggleDocumentTargetStateAsync(new DocumentTargetStatePatch(1, "Exported", true));
#pragma warning restore CS0618
        // BuildCustomRequest adds the path segments "flowws" and 20, so the test can reach an
        // endpoint the client has no method for.
        var flow = await client.BuildCustomRequest("flowws", 20).GetJsonAsync<FlowInfo>();
        var document = await client.GetDocumentStatusAsync(1);

        Assert.True(updated);
        Assert.True(patched);
        Assert.Equal("book on 4400", comment);
        Assert.Equal((119m, "Papier AG", "RE-1001"), (document.Total!.Value, document.SupplierName, document.InvoiceNumber));
        Assert.Equal("check", server.Store.Find(1).Comment);
        Assert.Equal(["done"], server.Store.Find(1).UserComments);
        Assert.Contains("Exported", server.Store.Find(1).Tags);
        Assert.Equal("Gutschriften", flow.Name);
    }

    [Fact]
    public async Task DownloadsAsBytesWithFileName()
    {
        await using var server = await StandIn.StartAsync();
        var client = Client(server);
        var expected = await File.ReadAllBytesAsync(Path.Combine(server.Folder, "credit-7.pdf"));
        var info = await client.GetDocumentStatusAsync(4);

        // All three download paths must return exactly the bytes of the file on disk.
        var (data, filename) = await client.DownloadDocumentAsync(4, false);
        var bytes = await client.DownloadDocumentBytesAsync(4, false, format: "pdf");
        var byInfo = await client.DownloadDocumentBytesAsync(info, false);

        Assert.Equal(expected, data);
        Assert.Equal("credit-7.pdf", filename);
        Assert.Equal(expected, bytes);
        Assert.Equal(expected, byInfo);
        // Document 5 has no file, so the response has no Content-Disposition header. The client
        // then throws a plain Exception with this message.
        var pruned = await Assert.ThrowsAsync<Exception>(() => client.DownloadDocumentAsync(5, false));
        Assert.Equal("Missing ContentDisposition-Header!", pruned.Message);
        // Downloading by info sends its UniqueId, so a new guid no longer matches and gives 404.
        info.UniqueId = Guid.NewGuid();
        Assert.Equal(404, (await Assert.ThrowsAsync<FlurlHttpException>(() => client.DownloadDocumentBytesAsync(info, false))).StatusCode);
    }

    [Fact]
    public async Task UploadRetrySendsTheWholeDocument()
    {
        var port = FlurlExtensionsTests.FreePort();
        var app = WebApplication.CreateBuilder().Build();
        app.Urls.Add($"http://localhost:{port}");
        var sizes = new List<long>();
        // The first request answers 503 and later ones succeed. ElementId echoes the size of the
        // last file received, so the result shows which attempt answered.
        app.MapPost("/api/v1/upload/multipart", async (HttpRequest request) =>
        {
            sizes.Add((await request.ReadFormAsync()).Files["file"]!.Length);
            return sizes.Count == 1 ? Results.StatusCode(503) : Results.Json(new DocumentUploadResult { ElementId = sizes[^1] });
        });
        await app.StartAsync();
        var client = new F2ApiClientFactory(new F2APIOptions { DefaultProtocol = "http://", RetryCount = 1 }).CreateClient("localhost:" + port, "sample-api-token", "FLOWWER-TESTS");

        var result = await client.UploadDocumentAsync(new MemoryStream(new byte[5]), "a.pdf");

        await app.StopAsync();
        // With RetryCount 1 there are two requests, and both carried all 5 bytes. The retry
        // therefore re-sent the whole stream and not what was left of it.
        Assert.Equal([5L, 5L], sizes);
        Assert.Equal(5, result.ElementId);
    }

    [Fact]
    public async Task TenantUsersAndServerInfo()
    {
        await using var server = await StandIn.StartAsync();
        var client = Client(server);

        var users = await client.GetAllUsersAsync();
        var companies = await client.GetAllCompaniesWithValidFlowsAsync();
        var serverInfo = await client.GetServerInfoAsync();
        // CloneForSerialization sets ClientName to the given value and keeps the other settings,
        // such as TimezoneId.
        var site = serverInfo.Site!.CloneForSerialization("copy");
        var theme = new ThemeInfo { MainColor = "#000", MainColorIsBright = true };
        var otherTheme = new ThemeInfo();
        // CopyTo copies both colour settings. The target's Kost2Name ends up as DefaultKost2Name.
        theme.CopyTo(otherTheme);

        Assert.Equal("CLI User", Assert.Single(users).DisplayName);
        Assert.Equal("Beispielfirma", await client.GetTenantNameAsync());
        Assert.True(await client.GetInfoAsync());
        Assert.Equal(["Beispielfirma GmbH", "Muster AG"], companies.Select(c => c.Name));
        // Each active flow points back to the very company object it is listed under, not to a
        // copy.
        Assert.Same(companies[1], companies[1].ActiveFlows.Single().Company);
        Assert.Equal("cli@beispielfirma.eu", serverInfo.Self!.LoginName);
        Assert.Equal(("copy", "Europe/Berlin"), (site.ClientName, site.TimezoneId));
        Assert.Equal(("#000", true, ThemeInfo.DefaultKost2Name), (otherTheme.MainColor, otherTheme.MainColorIsBright, otherTheme.Kost2Name));
        var calls = 0;
        // No server is started on this port, so the call fails. With RetryCount 1 it is tried
        // twice, and afterCall runs once per attempt, giving 2.
        var offline = new F2ApiClientFactory(new F2APIOptions { DefaultProtocol = "http://", RetryCount = 1 })
            .CreateClient("localhost:" + FlurlExtensionsTests.FreePort(), "sample-api-token", "FLOWWER-TESTS", afterCall: _ => calls++);
        await Assert.ThrowsAsync<FlurlHttpException>(() => offline.GetTenantNameAsync());
        Assert.Equal(2, calls);
    }
}
