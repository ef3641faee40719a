// Stand-in for the F2 server (the real server is not available here): serves the /api/v1 endpoints
// that the FLOWWER CLI and F2ApiClient call, for one tenant held in memory.
using System.IO.Compression;
using Newtonsoft.Json;
using SolriNix.Flowwer.Basic.RestAPI.F2API;
using SolriNix.Flowwer.Enums;
using SolriNix.Flowwer.SDK;

namespace F2ServerStandIn;

public static class StandInServer
{
    public const string ApiKeyHeader = "X-FLOWWER-ApiKey";

    /// <summary>Start: F2ServerStandIn --data &lt;tenant.json&gt; [--urls http://localhost:5080]</summary>
    public static Task Main(string[] args) => Create(args).RunAsync();

    /// <summary>Builds the server; "--data" names the tenant's data file, "--urls" where it listens.</summary>
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        var dataFile = builder.Configuration["data"] ?? throw new ArgumentException("--data <tenant.json> is required");
        builder.Services.AddSingleton(new TenantStore(dataFile));
        var app = builder.Build();
        var store = app.Services.GetRequiredService<TenantStore>();

        app.MapPost("/api/v1/auth/token", (HttpRequest request) =>
            store.IssueToken(request.Headers["username"], request.Headers["password"]) is { } token
                ? Results.Text(token)
                : Results.Unauthorized());

        var api = app.MapGroup("/api/v1").AddEndpointFilter(async (context, next) =>
        {
            var user = store.Authenticate(context.HttpContext.Request.Headers[ApiKeyHeader]);
            if (user is null)
                return Results.Unauthorized();
            context.HttpContext.Items[nameof(CurrentFlowwerUserInfo)] = user;
            return await next(context);
        });

        api.MapGet("/users", (HttpContext context) => Json(context.Items[nameof(CurrentFlowwerUserInfo)]));

        api.MapGet("/users/users", () => Json(store.GetUsers()));

        api.MapGet("/tenant/tenantname", () => Json(store.TenantName));

        // The tenant answers, so it is available.
        api.MapGet("/tenant/info", () => Json(true));

        api.MapGet("/tenant/serverinfo", (HttpContext context) => Json(new ServerInfo
        {
            Self = (CurrentFlowwerUserInfo)context.Items[nameof(CurrentFlowwerUserInfo)]!,
            Site = new SiteInformation { ClientName = store.TenantName, TimezoneId = "Europe/Berlin", StatusMailSchedule = [] },
            Theme = new ThemeInfo(),
        }));

        api.MapGet("/companies/activeflows", () => Json(store.GetCompaniesWithActiveFlows()));

        api.MapGet("/flowws/{id:int}", (int id) => store.GetFlow(id) is { } flow ? Json(flow) : Results.NotFound());

        api.MapGet("/documents/approved", (int? flowwid) =>
            Json(store.Query(d => !d.Deleted && d.Info.CurrentStage == FlowwerStatus.Approved && (flowwid is null || d.Info.Flow?.FlowId == flowwid))));

        api.MapPost("/documents/bytargetstate", async (HttpRequest request) =>
        {
            var state = await ReadJsonAsync<DocumentTargetState>(request);
            return Json(store.Query(d => !d.Deleted && Matches(d, state)));
        });

        api.MapPatch("/documents/targetstate", async (HttpRequest request) => ApplyTargetState(store, await ReadJsonAsync<DocumentTargetStatePatch>(request)));

        api.MapPost("/specializeddocument/toggletargetstate", async (HttpRequest request) => ApplyTargetState(store, await ReadJsonAsync<DocumentTargetStatePatch>(request)));

        api.MapPatch("/documents/processed", async (HttpRequest request) =>
        {
            var info = await ReadJsonAsync<DocumentProcessedInfo>(request);
            return store.Apply(info.DocumentId, d =>
            {
                SetStage(d, FlowwerStatus.Processed, $"processed: {info.JobId}");
                return Results.Ok();
            });
        });

        DocumentCommands.Map(api, store);

        api.MapGet("/download/{id:long}/combifile", (long id, bool? withLogs, bool? withAttachments, string? format, Guid? uniqueId) =>
        {
            var document = store.Find(id);
            if (document is null || uniqueId is { } unique && unique != document.Info.UniqueId)
                return Results.NotFound();
            if (document.FilePath is null || !File.Exists(document.FilePath))
                return Results.NoContent();

            var name = document.Info.SimpleSafeName ?? id.ToString();
            switch (format?.ToLowerInvariant())
            {
                case null or "" or "all" or "pdf":
                    break;
                case "json":
                    return Results.File(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(document.Info)), "application/json", Path.ChangeExtension(name, ".json"));
                default:
                    return Results.BadRequest($"Format '{format}' is not available from the stand-in");
            }

            if (withLogs != true)
                return Results.File(File.ReadAllBytes(document.FilePath), "application/pdf", name);

            // With logs, the file and its log travel together in one zip container.
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, leaveOpen: true))
            {
                archive.CreateEntryFromFile(document.FilePath, name);
                using var log = new StreamWriter(archive.CreateEntry(Path.ChangeExtension(name, ".log.txt")).Open());
                log.Write(string.Join(Environment.NewLine, document.Log));
            }
            return Results.File(zip.ToArray(), "application/zip", Path.ChangeExtension(name, ".zip"));
        });

        api.MapPost("/upload/multipart", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            var file = form.Files["file"];
            if (file is null)
                return Results.BadRequest("A 'file' part is required");
            int? flowId = form.TryGetValue("flowwid", out var flowValue) ? JsonConvert.DeserializeObject<int?>(flowValue.ToString()) : null;
            if (flowId is { } id && store.GetFlow(id) is null)
                return Results.NotFound();
            using var content = new MemoryStream();
            await file.CopyToAsync(content);
            var document = store.AddUpload(file.FileName, content.ToArray(), flowId);
            return Json(new DocumentUploadResult { ElementId = document.Info.DocumentId, Name = document.Info.SimpleName });
        });

        return app;
    }

    private static IResult ApplyTargetState(TenantStore store, DocumentTargetStatePatch patch) => store.Apply(patch.DocumentId, d =>
    {
        if (patch.Enabled ? d.Tags.Add(patch.Tag) : d.Tags.Remove(patch.Tag))
            d.Log.Add($"{DateTime.UtcNow:O} tag '{patch.Tag}' {(patch.Enabled ? "set" : "cleared")}");
        return Results.Ok();
    });

    internal static void SetStage(StoredDocument document, FlowwerStatus stage, string why)
    {
        document.Info.CurrentStage = stage;
        document.Info.StageTimestamp = DateTime.UtcNow;
        document.Log.Add($"{DateTime.UtcNow:O} {stage}: {why}");
    }

    /// <summary>Tag states must all hold; Any, or no status at all, means any status.</summary>
    private static bool Matches(StoredDocument document, DocumentTargetState state)
        => (state.TagStates ?? []).All(t => document.Tags.Contains(t.tag) == t.value)
           && (state.StatusValues is not { Count: > 0 } statuses || statuses.Contains(FlowwerStatus.Any) || statuses.Contains(document.Info.CurrentStage))
           && (state.FlowId is null || document.Info.Flow?.FlowId == state.FlowId)
           && (state.CompanyId is null || document.Info.Company?.CompanyId == state.CompanyId);

    /// <summary>The client speaks Newtonsoft JSON with the DataContract names, so the stand-in does too.</summary>
    internal static IResult Json(object? value) => Results.Content(JsonConvert.SerializeObject(value), "application/json");

    internal static async Task<T> ReadJsonAsync<T>(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync())!;
    }
}
