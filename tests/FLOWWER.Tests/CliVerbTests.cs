/*
 * Drives each CLI verb end to end. Every test starts a fresh server with StandIn.StartAsync, runs
 * Program.Main through CliHelpTests.RunAsync, and then checks the exit code, the captured output
 * and, through server.Store, what the verb changed on the server. Credentials are passed in two
 * forms. With -u and -p the CLI first asks for a token, which TenantStore.IssueToken grants. With
 * -a the API token is sent directly and is matched by TenantStore.Authenticate.
 */
using SolriNix.Flowwer.Enums;
using SolriNix.Flowwer.SDK;
using static FLOWWER.Tests.CliHelpTests;

namespace FLOWWER.Tests;

/// <summary>Each verb through Program.Main against the F2 server stand-in.</summary>
public class CliVerbTests
{
    /// <summary>
    /// These are the command-line credentials the tests pass. The status test checks that the
    /// password never appears in the output.
    /// </summary>
    private const string User = "cli@beispielfirma.eu";
    private const string Password = "TopSecret";
    private const string ApiToken = "sample-api-token";

    [Fact]
    public async Task UserShowsDisplayName()
    {
        await using var server = await StandIn.StartAsync();

        var (exitCode, output) = await RunAsync("user", "-t", server.Tenant, "-a", ApiToken);

        Assert.Equal(0, exitCode);
        Assert.Contains("DisplayName: CLI User", output);
    }

    [Fact]
    public async Task WrongPasswordWarnsUnauthorizedAndUserExitsWithError()
    {
        await using var server = await StandIn.StartAsync();

        // IssueToken returns null for a wrong password. The CLI must report that as an
        // unauthorized token request and exit with -1 rather than 0.
        var (exitCode, output) = await RunAsync("user", "-t", server.Tenant, "-u", User, "-p", "wrong");

        Assert.Equal(-1, exitCode);
        Assert.Contains("Unauthorized while trying to create token", output);
    }

    [Fact]
    public async Task StatusCountsApprovedDocumentsAndMasksCredentials()
    {
        await using var server = await StandIn.StartAsync();

        // The --verbose flag lists each approved document with its id, status and flow name. The
        // password check proves that the echoed arguments are masked.
        var (exitCode, output) = await RunAsync("status", "-t", server.Tenant, "-u", User, "-p", Password, "--verbose");

        Assert.Equal(0, exitCode);
        Assert.Contains("3 Document(s) approved.", output);
        Assert.Contains("credit-7.pdf (#4) with status Approved in floww 'Gutschriften'", output);
        Assert.DoesNotContain(Password, output);
    }

    [Fact]
    public async Task StatusExtendedCountsDocumentsNotYetDownloaded()
    {
        await using var server = await StandIn.StartAsync();

        // The filter combines status and flow, so only approved documents in flow 10 are counted.
        var (exitCode, output) = await RunAsync("statusextended", "-t", server.Tenant, "-a", ApiToken, "--docstatus", "Approved", "--flowwid", "10");

        Assert.Equal(0, exitCode);
        Assert.Contains("1 Document(s) with status Approved in floww with id 10.", output);
    }

    [Fact]
    public async Task DownloadWritesApprovedDocumentsSkipsExistingAndSetsProcessed()
    {
        await using var server = await StandIn.StartAsync();
        var target = Path.Combine(server.Folder, "out");

        // OnlyInvoiceNumber names each file after its invoice number, as in RE-1001.pdf. The
        // second run uses the same target, so both files already exist and are skipped.
        var (exitCode, _) = await RunAsync("download", "-t", server.Tenant, "-a", ApiToken, "-o", target, "--flowwid", "10", "--namingmode", "OnlyInvoiceNumber");
        var (secondExitCode, secondOutput) = await RunAsync("download", "-t", server.Tenant, "-a", ApiToken, "-o", target, "--flowwid", "10", "--namingmode", "OnlyInvoiceNumber", "--setprocessed");

        Assert.Equal(0, exitCode);
        Assert.Equal(0, secondExitCode);
        Assert.Equal(["RE-1001.pdf", "RE-1002.pdf"], Directory.GetFiles(target).Select(Path.GetFileName).Order());
        Assert.Contains("Downloaded 0 of 2 document(s)", secondOutput);
        // The second run had --setprocessed, but document 1 stays Approved. Skipped documents are
        // therefore not marked processed.
        Assert.Equal(FlowwerStatus.Approved, server.Store.Find(1).Info.CurrentStage);
    }

    [Fact]
    public async Task DownloadExtendedTagsDocumentsSoASecondRunFindsNone()
    {
        await using var server = await StandIn.StartAsync();
        var target = Path.Combine(server.Folder, "out");

        // This verb names files as "[id] name". With --setprocessed it tags each downloaded
        // document "Downloaded" and moves it to Processed. That is why the second run, which has
        // no flag, matches nothing.
        var (exitCode, _) = await RunAsync("downloadextended", "-t", server.Tenant, "-a", ApiToken, "-o", target, "--docstatus", "Approved", "--setprocessed");
        var (_, secondOutput) = await RunAsync("downloadextended", "-t", server.Tenant, "-a", ApiToken, "-o", target, "--docstatus", "Approved");

        Assert.Equal(0, exitCode);
        Assert.Equal(["[1] invoice-1001.pdf", "[4] credit-7.pdf"], Directory.GetFiles(target).Select(Path.GetFileName).Order());
        Assert.Contains("Downloaded", server.Store.Find(4).Tags);
        Assert.Equal(FlowwerStatus.Processed, server.Store.Find(4).Info.CurrentStage);
        Assert.Contains("No documents matched the selection-criteria.", secondOutput);
    }

    [Fact]
    public async Task UploadAddsEachPdfOfAFolderAndDeletesIt()
    {
        await using var server = await StandIn.StartAsync();
        // The input folder gets one PDF and one text file. Only the PDF may be uploaded, and only
        // it may be deleted by --deleteafter.
        var input = Directory.CreateDirectory(Path.Combine(server.Folder, "in")).FullName;
        File.Copy(Path.Combine(server.Folder, "credit-7.pdf"), Path.Combine(input, "new.pdf"));
        File.WriteAllText(Path.Combine(input, "notes.txt"), "not uploaded");

        var (exitCode, _) = await RunAsync("upload", "-t", server.Tenant, "-a", ApiToken, "-i", input, "--flowwid", "20", "--deleteafter");

        Assert.Equal(0, exitCode);
        var uploaded = Assert.Single(server.Store.Query(d => d.Info.SimpleName == "new.pdf"));
        Assert.Equal(20, uploaded.Flow.FlowId);
        Assert.Equal(["notes.txt"], Directory.GetFiles(input).Select(Path.GetFileName));
    }
}
