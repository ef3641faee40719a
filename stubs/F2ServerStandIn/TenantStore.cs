// Stand-in for the F2 server (the real server is not available here): the in-memory state of one
// tenant, loaded from a data file and the document files beside it.
using Newtonsoft.Json;
using SolriNix.Flowwer.Enums;
using SolriNix.Flowwer.SDK;

namespace F2ServerStandIn;

/// <summary>The starting state of the tenant as the data file holds it.</summary>
public class TenantSeed
{
    public string TenantName { get; set; } = "tenant";
    public List<SeedUser> Users { get; set; } = [];
    public List<SeedCompany> Companies { get; set; } = [];
    public List<SeedFlow> Flows { get; set; } = [];
    public List<SeedDocument> Documents { get; set; } = [];
}

public record SeedUser(string UserName, string Password, string ApiToken, string DisplayName, Guid? UserGuid = null);

public record SeedCompany(int CompanyId, string Name);

public record SeedFlow(int FlowId, int CompanyId, string Name);

public record SeedDocument(string Name, int? CompanyId, int? FlowId, FlowwerStatus Status, string? InvoiceNumber, List<string>? Tags, string? File);

/// <summary>A document of the tenant with its file and tags.</summary>
public class StoredDocument
{
    public required DocumentStatusInfo Info { get; init; }
    public string? FilePath { get; set; }
    public HashSet<string> Tags { get; } = new(StringComparer.OrdinalIgnoreCase);
    public List<string> Log { get; } = [];
    public bool Deleted { get; set; }
    public string? Comment { get; set; }
    public List<string> UserComments { get; } = [];
}

/// <summary>Users, companies, flows and documents of one tenant; every access is locked.</summary>
public class TenantStore
{
    private readonly object sync = new();
    private readonly List<SeedUser> users;
    private readonly Dictionary<string, SeedUser> issuedTokens = new();
    private readonly Dictionary<int, CompanyInfo> companies;
    private readonly Dictionary<int, FlowInfo> flows;
    private readonly List<StoredDocument> documents = [];
    private readonly string fileFolder;
    private long nextDocumentId = 1;

    public string TenantName { get; }

    public TenantStore(string dataFile)
    {
        var seed = JsonConvert.DeserializeObject<TenantSeed>(File.ReadAllText(dataFile)) ?? new TenantSeed();
        fileFolder = Path.GetDirectoryName(Path.GetFullPath(dataFile))!;
        TenantName = seed.TenantName;
        users = seed.Users.Select(u => u with { UserGuid = u.UserGuid ?? Guid.NewGuid() }).ToList();
        companies = seed.Companies.ToDictionary(c => c.CompanyId, c => new CompanyInfo { CompanyId = c.CompanyId, Name = c.Name });
        flows = seed.Flows.ToDictionary(f => f.FlowId, f => new FlowInfo { FlowId = f.FlowId, CompanyId = f.CompanyId, Name = f.Name, IsEnabled = true });
        foreach (var document in seed.Documents)
        {
            var stored = Add(document.Name, document.FlowId, document.CompanyId, document.File is null ? null : Path.Combine(fileFolder, document.File), document.Status);
            stored.Info.InvoiceNumber = document.InvoiceNumber;
            stored.Tags.UnionWith(document.Tags ?? []);
        }
    }

    /// <summary>Issues a new token for the user, or null for an unknown user or a wrong password.</summary>
    public string? IssueToken(string? userName, string? password)
    {
        lock (sync)
        {
            var user = users.FirstOrDefault(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase) && u.Password == password);
            if (user is null)
                return null;
            var token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=');
            issuedTokens[token] = user;
            return token;
        }
    }

    /// <summary>The user of an API token or an issued token, else null.</summary>
    public CurrentFlowwerUserInfo? Authenticate(string? token)
    {
        if (string.IsNullOrEmpty(token))
            return null;
        lock (sync)
        {
            var user = users.FirstOrDefault(u => u.ApiToken == token) ?? issuedTokens.GetValueOrDefault(token);
            return user is null ? null : ToInfo<CurrentFlowwerUserInfo>(user);
        }
    }

    public FlowwerUserInfo[] GetUsers()
    {
        lock (sync)
            return users.Select(ToInfo<FlowwerUserInfo>).ToArray();
    }

    private T ToInfo<T>(SeedUser user) where T : FlowwerUserInfo, new() => new()
    {
        UserId = users.IndexOf(user) + 1,
        UserGuid = user.UserGuid!.Value,
        LoginName = user.UserName,
        DisplayName = user.DisplayName,
        EmailAddress = user.UserName,
    };

    /// <summary>The companies that have enabled flows, each with those flows.</summary>
    public CompanyInfo[] GetCompaniesWithActiveFlows()
    {
        lock (sync)
            return companies.Values
                .Select(c => new CompanyInfo { CompanyId = c.CompanyId, Name = c.Name, ActiveFlows = flows.Values.Where(f => f.CompanyId == c.CompanyId && f.IsEnabled).ToArray() })
                .Where(c => c.ActiveFlows.Length > 0)
                .ToArray();
    }

    public CompanyInfo? GetCompany(int companyId)
    {
        lock (sync)
            return companies.GetValueOrDefault(companyId);
    }

    public FlowInfo? GetFlow(int flowId)
    {
        lock (sync)
            return flows.GetValueOrDefault(flowId);
    }

    public DocumentStatusInfo[] Query(Func<StoredDocument, bool> filter)
    {
        lock (sync)
            return documents.Where(filter).Select(d => d.Info).ToArray();
    }

    public StoredDocument? Find(long documentId)
    {
        lock (sync)
            return documents.FirstOrDefault(d => d.Info.DocumentId == documentId);
    }

    /// <summary>Runs a command on a document under the lock; 404 when the document is unknown.</summary>
    public IResult Apply(long documentId, Func<StoredDocument, IResult> command)
    {
        lock (sync)
        {
            var document = documents.FirstOrDefault(d => d.Info.DocumentId == documentId);
            if (document is null)
                return Results.NotFound();
            var result = command(document);
            document.Info.LastModificationTimestamp = DateTime.UtcNow;
            return result;
        }
    }

    /// <summary>Stores an uploaded file as a new document in the flow, or without a flow.</summary>
    public StoredDocument AddUpload(string fileName, byte[] content, int? flowId)
    {
        var uploads = Path.Combine(fileFolder, "uploads");
        Directory.CreateDirectory(uploads);
        var path = Path.Combine(uploads, Guid.NewGuid().ToString("N") + "_" + Path.GetFileName(fileName));
        File.WriteAllBytes(path, content);
        return Add(fileName, flowId, null, path, FlowwerStatus.Draft);
    }

    private StoredDocument Add(string name, int? flowId, int? companyId, string? filePath, FlowwerStatus status)
    {
        lock (sync)
        {
            var flow = flowId is { } id ? flows.GetValueOrDefault(id) : null;
            var company = companies.GetValueOrDefault(flow?.CompanyId ?? companyId ?? 0);
            var now = DateTime.UtcNow;
            var stored = new StoredDocument
            {
                FilePath = filePath,
                Info = new DocumentStatusInfo
                {
                    DocumentId = nextDocumentId++,
                    SimpleName = name,
                    SimpleSafeName = string.Concat(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c)),
                    UniqueId = Guid.NewGuid(),
                    CurrentStage = status,
                    Flow = flow!,
                    Company = company,
                    FileSize = filePath is not null && File.Exists(filePath) ? (int)new FileInfo(filePath).Length : 0,
                    IsPdf = string.Equals(Path.GetExtension(name), ".pdf", StringComparison.OrdinalIgnoreCase),
                    UploadTime = now,
                    StageTimestamp = now,
                    LastModificationTimestamp = now,
                    InvoiceDate = now.Date,
                    IsPruned = filePath is null || !File.Exists(filePath),
                },
            };
            stored.Log.Add($"{now:O} stored as '{name}' with status {status}");
            documents.Add(stored);
            return stored;
        }
    }
}
