/*
 * StartAsync copies the sample files into a fresh temp folder, starts the server on that data at a
 * free loopback port and returns an instance. DisposeAsync stops the server and deletes the
 * folder. Tenant is the host and port, and Store reads TenantStore from the server's services.
 */
using F2ServerStandIn;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace FLOWWER.Tests;

/// <summary>The F2 server stand-in on a free loopback port, over a copy of the sample tenant.</summary>
public sealed class StandIn : IAsyncDisposable
{
    private readonly WebApplication app;

    private StandIn(WebApplication app, string folder, int port)
    {
        this.app = app;
        Folder = folder;
        Tenant = "localhost:" + port;
    }

    public string Folder { get; }

    public string Tenant { get; }

    public TenantStore Store => app.Services.GetRequiredService<TenantStore>();

    public static async Task<StandIn> StartAsync()
    {
        var folder = Directory.CreateTempSubdirectory("standin").FullName;
        var sample = Path.Combine(AppContext.BaseDirectory, "sample");
        // Only the top-level files of sample are copied; subfolders are not.
        foreach (var file in Directory.GetFiles(sample))
            File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));

        var port = FlurlExtensionsTests.FreePort();

        var app = StandInServer.Create(["--data", Path.Combine(folder, "tenant.json"), "--urls", $"http://localhost:{port}"]);
        await app.StartAsync();
        // The CLI builds http://localhost:port/api from the tenant once the protocol is set.
        Environment.SetEnvironmentVariable("FLOWWER_F2API__DefaultProtocol", "http://");
        // The environment variable is process-wide, so it stays set for every later test in the
        // run. Its double underscore is the .NET configuration section separator.
        return new StandIn(app, folder, port);
    }

    public async ValueTask DisposeAsync()
    {
        await app.StopAsync();
        await app.DisposeAsync();
        // The folder is deleted last, after the server that was given its tenant.json has stopped.
        // Passing true removes its files as well.
        Directory.Delete(Folder, true);
    }
}
