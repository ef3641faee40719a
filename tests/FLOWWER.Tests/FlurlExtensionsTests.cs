/*
 * Exercises the Flurl helper extensions against two kinds of server. Flurl's HttpTest intercepts
 * calls and replays queued responses in order, while a real ASP.NET Core app bound to a loopback
 * port serves the streaming upload and download checks. Each HttpTest stops intercepting when its
 * using block ends, so later calls reach the network; the refused-connection half of the retry
 * test depends on that. FreePort supplies the loopback port for both the refused connection and
 * the live app.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using Flurl.Http;
using Flurl.Http.Testing;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using SolriNix.FlurlExtensions;
using SolriNix.FrameworkExtensions.Http;

namespace FLOWWER.Tests;

public class FlurlExtensionsTests
{
    private sealed record Item(string Name, int Count);

    [Fact]
    public async Task ProblemJsonAnswersBecomeWebApiExceptions()
    {
        using var http = new HttpTest();
        // Queued answers are used one per call, in order: first the problem+json 422, then the
        // plain 500, then a normal JSON body for the successful read.
        http.RespondWith("{\"title\":\"Bad input\",\"detail\":\"Name missing\"}", 422, new { Content_Type = "application/problem+json" });
        http.RespondWith("plain failure", 500);
        http.RespondWith("{\"Name\":\"a\",\"Count\":2}");

        var problem = await Assert.ThrowsAsync<WebApiException>(() => "http://api.test/x".GetAsync().ReceiveJsonHandleWebApiExceptionsAsync<Item>());
        // The plain-text 500 has no problem body, so it escapes as the raw FlurlHttpException
        // instead of a WebApiException.
        await Assert.ThrowsAsync<FlurlHttpException>(() => "http://api.test/x".GetAsync().HandleWebApiExceptionsAsync());
        var item = await "http://api.test/x".GetAsync().ReceiveJsonHandleWebApiExceptionsAsync<Item>();

        Assert.Equal(422, problem.Problem.Status);
        Assert.Equal(HttpStatusCode.UnprocessableEntity, problem.HttpStatus);
        Assert.Contains("Bad input", problem.Message);
        Assert.Equal(new Item("a", 2), item);
    }

    [Fact]
    public async Task CancellationIsReportedAsOperationCanceled()
    {
        using var http = new HttpTest();
        http.SimulateTimeout();
        // The token is cancelled before the call starts, so the request must end as an
        // OperationCanceledException or a subclass of it, which is why ThrowsAnyAsync is used,
        // rather than being wrapped as a Web API error.
        using var cancelled = new CancellationTokenSource();
        cancelled.Cancel();

        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => "http://api.test/x".GetAsync(cancelled.Token).HandleWebApiExceptionsAsync());
    }

    [Fact]
    public async Task RetriesWhileOfflineThenGivesUp()
    {
        using (var http = new HttpTest())
        {
            // The 503 counts as a retryable failure: one warning is reported, and the second
            // queued answer, 200 with ok, is returned.
            http.RespondWith("", 503).RespondWith("ok");
            var warnings = new List<string>();

            var response = await new FlurlRequest("http://api.test/x").WithRetry(r => r.GetAsync(), (msg, _) => warnings.Add(msg), 2);

            Assert.Equal(200, response.StatusCode);
            Assert.Single(warnings);
        }

        // This call is outside the HttpTest scope, so it really goes out; nothing listens on the
        // probed port, so the connection is refused.
        var closedPort = FreePort();
        var attempts = 0;
        // With a retry count of 1, the delegate runs twice, once for the first attempt and once
        // for the retry, before the exception escapes; attempts == 2 checks this.
        var refused = await Assert.ThrowsAsync<FlurlHttpException>(() => FlurlRequestExtensions.RetryWhenOffline(() => { attempts++; return $"http://127.0.0.1:{closedPort}/".GetStringAsync(); }, (_, _) => { }, 1));
        // IsOfflineStatus classifies the refused socket as an offline condition and returns the
        // socket error name as its detail.
        Assert.True(refused.IsOfflineStatus(out var detail));
        Assert.Equal("ConnectionRefused", detail);
        Assert.Equal(2, attempts);
    }

    [Fact]
    public async Task StreamsUploadsAndDownloads()
    {
        var port = FreePort();
        var app = WebApplication.CreateBuilder().Build();
        app.Urls.Add($"http://127.0.0.1:{port}");
        // /echo returns length, content type and body as one text line, so the assertions can see
        // what each upload helper put on the wire.
        app.MapPost("/echo", async (HttpRequest request) =>
        {
            using var content = new MemoryStream();
            await request.Body.CopyToAsync(content);
            return Results.Text($"{request.ContentLength}:{request.ContentType}:{System.Text.Encoding.UTF8.GetString(content.ToArray())}");
        });
        app.MapPost("/count", async (HttpRequest request) =>
        {
            using var content = new MemoryStream();
            await request.Body.CopyToAsync(content);
            // /count reports the Transfer-Encoding header in Name and the received byte count in
            // Count; the null length passed below makes that upload chunked.
            return Results.Json(new Item(request.Headers.TransferEncoding.ToString(), (int)content.Length));
        });
        app.MapGet("/item", () => Results.Json(new { Name = "x", Count = 3 }));
        await app.StartAsync();
        try
        {
            var url = $"http://127.0.0.1:{port}";
            // The writer callback plus the explicit length 3 give a Content-Length of 3 and an
            // application/octet-stream content type.
            var pushed = await new FlurlRequest($"{url}/echo").UploadFileAsync(stream => stream.WriteAsync("abc"u8.ToArray()).AsTask(), 3, CancellationToken.None).ReceiveString();
            var streamed = await new FlurlRequest($"{url}/echo").UploadFileAsync(new MemoryStream("hello"u8.ToArray()), CancellationToken.None).ReceiveString();
            var counted = await new FlurlRequest($"{url}/count").UploadFileReceiveJsonAsync<Item>(s => s.WriteAsync("12345"u8.ToArray()).AsTask(), null, CancellationToken.None);
            // ProcessStreamAsync hands the response body stream to the callback; the overload on
            // the next call also passes the response, so its headers can be read.
            var item = await $"{url}/item".GetAsync().ProcessStreamAsync(stream => JsonSerializer.DeserializeAsync<Item>(stream, JsonSerializerOptions.Web).AsTask());
            string? contentType = null;
            await $"{url}/item".GetAsync().ProcessStreamAsync((stream, response) => { contentType = response.Content.Headers.ContentType?.MediaType; return Task.CompletedTask; });
            var target = new MemoryStream();
            await $"{url}/item".GetAsync().WriteStreamToAsync(target);
            // LoadIntoMemoryStreamAsync must return the same bytes that WriteStreamToAsync copied,
            // and the stream must be rewound to position 0.
            var memory = await $"{url}/item".GetAsync().LoadIntoMemoryStreamAsync();

            Assert.Equal("3:application/octet-stream:abc", pushed);
            Assert.Equal("5:application/octet-stream:hello", streamed);
            Assert.Equal(new Item("chunked", 5), counted);
            Assert.Equal(new Item("x", 3), item);
            Assert.Equal("application/json", contentType);
            Assert.Equal(target.ToArray(), memory.ToArray());
            Assert.Equal(0, memory.Position);
        }
        finally
        {
            // Stopping in finally releases the port even when an assertion fails.
            await app.StopAsync();
        }
    }

    [Fact]
    public async Task RequestAndSerializerHelpers()
    {
        using var http = new HttpTest();
        http.RespondWith("{\"name\":\"n\",\"count\":4}");
        // Web defaults for System.Text.Json make the lower-case JSON names bind to Item's
        // properties.
        var client = new FlurlClient("http://api.test").Configure(s => s.WithTextJsonSerializer(JsonSerializerOptions.Web));

        // Only segment 5 is appended; the null int and the whitespace segment are skipped, giving
        // items/5. ExpectJsonResult adds the Accept header that is checked below.
        var item = await client.Request("items").AppendOptionalPathSegment((int?)5).AppendOptionalPathSegment((int?)null).AppendOptionalPathSegment(" ").ExpectJsonResult().GetJsonAsync<Item>();
        var repaired = new FlurlRequest("http://api.test");
        // RepairNumberCharacter percent-encodes a literal # in the path, so /a#b becomes /a%23b
        // and is not read as a fragment.
        repaired.Url.Path = "/a#b";
        repaired.RepairNumberCharacter();

        Assert.Equal(new Item("n", 4), item);
        http.ShouldHaveCalled("http://api.test/items/5").WithHeader("Accept", "application/json");
        Assert.Equal("/a%23b", repaired.Url.Path);
        Assert.Equal("{\"name\":\"n\",\"count\":4}", new SystemTextJsonSerializer(JsonSerializerOptions.Web).Serialize(new Item("n", 4)));
        var handler = Assert.IsType<HttpClientHandler>(new UntrustedCertClientFactory().CreateMessageHandler());
        // The handler's certificate callback returns true even for a chain error, so any server
        // certificate is accepted.
        Assert.True(handler.ServerCertificateCustomValidationCallback!(null!, null, null, System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors));
    }

    internal static int FreePort()
    {
        // Port 0 lets the OS pick a free port; the listener is stopped at once, so the port is
        // only likely, not guaranteed, to stay free for the caller.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
