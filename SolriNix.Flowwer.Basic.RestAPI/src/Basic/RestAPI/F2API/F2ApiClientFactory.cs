/*
 * Builds Flowwer API base addresses from a tenant number, host name or full URL, obtains API
 * tokens by posting credentials, and constructs F2ApiClient instances configured from
 * F2APIOptions. BuildBaseUri is the common first step for both token requests and client creation,
 * and GetAgentString normalises the User-Agent value that each request carries. CreateClientAsync
 * chains the two steps: it requests a token through CreateTokenAsync and then builds the client
 * with it, while CreateClient takes a token the caller already holds.
 */
using SolriNix.Flowwer.SDK;
using SolriNix.FrameworkExtensions;
using Flurl;
using Flurl.Http;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Microsoft.Net.Http.Headers;

namespace SolriNix.Flowwer.Basic.RestAPI.F2API;

public class F2ApiClientFactory : IAsyncDisposable
{
    /// <summary>
    /// Joins the parts of an agent string and also marks a value as already built, so
    /// GetAgentString passes such a value through unchanged.
    /// </summary>
    public const string AgentStringSeparator = " // ";

    private readonly F2APIOptions options;
    private readonly ILogger<F2ApiClient> clientLogger;
    private readonly ILogger<F2ApiClientFactory> logger;

    /// <summary>
    /// Only CreateClientAsync adds to this list, under a lock on the list itself, and DisposeAsync
    /// empties it.
    /// </summary>
    [NotNull]
    private readonly List<F2ApiClient> createdClientsWithTempToken = new List<F2ApiClient>();

    public F2ApiClientFactory([NotNull] IOptions<F2APIOptions> options, [NotNull] ILogger<F2ApiClient> clientLogger,
        [NotNull] ILogger<F2ApiClientFactory> logger)
    {
        this.options = options.Value;
        this.clientLogger = clientLogger;
        this.logger = logger;

        this.logger.LogDebug("FLOWWER API-Client DefaultDomainSuffix: {DefaultDomainSuffix}",
            this.options.DefaultDomainSuffix);
    }

    /// <summary>
    /// Manual-construction path: missing loggers are replaced by null loggers, so later logging
    /// calls need no null checks.
    /// </summary>
    public F2ApiClientFactory([NotNull] F2APIOptions options, ILogger<F2ApiClient>? clientLogger = null,
        ILogger<F2ApiClientFactory>? logger = null)
    {
        this.options = options;
        this.clientLogger = clientLogger ?? NullLogger<F2ApiClient>.Instance;
        this.logger = logger ?? NullLogger<F2ApiClientFactory>.Instance;
    }

    [NotNull]
    public static string BuildBaseUri([NotNull] string tenantNameOrDomainName, [NotNull] F2APIOptions options,
        bool withApiSlug = false, bool makePingable = false)
    {
        // A name made only of digits is treated as a tenant number and gets DefaultDomainSuffix
        // appended, e.g. "1234" becomes "1234.tenant-host.example" with the default options.
        var tenantIsNumber = tenantNameOrDomainName.All(char.IsDigit);
        var tenantOrDomainName = tenantIsNumber
            ? tenantNameOrDomainName + options.DefaultDomainSuffix
            : tenantNameOrDomainName;

        var uriBuilder = tenantNameOrDomainName.Contains("://")
            ? new UriBuilder(tenantOrDomainName)
            : new UriBuilder(options.DefaultProtocol + tenantOrDomainName);

        bool hasDomain = tenantNameOrDomainName.IndexOf('.') >= 0;

        // A localhost name without any dot keeps its host, so "localhost:5000" stays on localhost
        // instead of receiving the suffix.
        bool nonWhitelistedWithoutDomain =
            tenantNameOrDomainName.Contains("localhost", StringComparison.OrdinalIgnoreCase) && !hasDomain;

        // Bare hosts such as "acme" get the host part of the suffix appended, giving
        // "acme.tenant-host.example"; a suffix like ".host:8443" splits into two entries and also
        // sets port 8443.
        if (!nonWhitelistedWithoutDomain && !uriBuilder.Host.Contains('.'))
        {
            var defaultHostAndPort = options.DefaultDomainSuffix
                .Split(':', StringSplitOptions.RemoveEmptyEntries);

            uriBuilder.Host += defaultHostAndPort[0];

            if (defaultHostAndPort.Length == 2)
            {
                uriBuilder.Port = int.Parse(defaultHostAndPort[1]);
            }
        }

        if (withApiSlug)
        {
            uriBuilder.Path = "api";
        }

        // The pingable form is the host alone, without scheme, port or path, e.g.
        // "acme.tenant-host.example".
        if (makePingable)
        {
            return uriBuilder.Uri.GetComponents(UriComponents.Host, UriFormat.UriEscaped);
        }

        var defaultPort = uriBuilder.Port == 80 || uriBuilder.Port == 443;
        var uriComponents = defaultPort
            ? UriComponents.AbsoluteUri & ~UriComponents.Port
            : UriComponents.AbsoluteUri;

        var baseApiControllerUri = uriBuilder.Uri.GetComponents(uriComponents, UriFormat.UriEscaped);
        // Without the api slug the absolute URI ends in "/", which is trimmed so callers can
        // append paths such as "/v1/auth".
        return baseApiControllerUri.TrimEnd('/');
    }

    [NotNull]
    public static string BuildAgentString([NotNull] string agentBase, [NotNull] string semVer, [NotNull] string commit)
    {
        // semVer gets ".0" appended, e.g. ("MyApp", "1.2", "abc") gives "MyApp // 1.2.0 // abc".
        var agentItems = new[] { agentBase, semVer + ".0", commit };
        return string.Join(AgentStringSeparator, agentItems);
    }

    private static string GetAgentString([NotNull] string agentBase)
    {
        // A plain agent base is completed with the SDK version and commit; a value that already
        // contains the separator is used as is.
        if (!agentBase.Contains(AgentStringSeparator, StringComparison.OrdinalIgnoreCase))
        {
            return BuildAgentString(agentBase, SdkGitInfo.SemVer, SdkGitInfo.Commit);
        }

        return agentBase;
    }

    async ValueTask IAsyncDisposable.DisposeAsync()
    {
        foreach (var client in createdClientsWithTempToken)
        {
            logger.LogDebug("removing temp token (TODO) for {BaseUri}", client.BaseApiControllerUri);
            await Task.Delay(100);
        }

        createdClientsWithTempToken.Clear();
    }

    [ItemNotNull]
    public async Task<string> CreateTokenAsync([NotNull] string tenantNameOrDomainName, [NotNull] string username,
        [NotNull] string password, [NotNull] string agentBase, bool logTokenInfo = false)
    {
        var baseApiControllerUri = BuildBaseUri(tenantNameOrDomainName, options, true, false);

        var totalUri = baseApiControllerUri + "/v1/auth";

        logger.LogDebug(
            "Requesting API-Token for '{Username}' and '{Tenant}' from '{ApiUri}'...",
            username, tenantNameOrDomainName, totalUri);

        var agentString = GetAgentString(agentBase);
        
        // Credentials travel as headers on a body-less POST to {base}/api/v1/auth/token, and the
        // response body text is returned as the token.
        var apiToken = await (totalUri
                .AppendPathSegment("token", false)
                .WithHeader("username", username)
                .WithHeader("password", password)
                .WithHeader(HeaderNames.UserAgent, agentString)
                .PostAsync(null))
            .ReceiveString().ConfigureAwait(false);

        if (logTokenInfo)
        {
            logger.LogInformation("Successfully created API-Token: '{ApiToken}'", apiToken);
        }
        else
        {
            logger.LogDebug("Successfully created API-Token (Token is hidden)");
        }

        return apiToken;
    }

    public F2ApiClient CreateClient([NotNull] string tenantNameOrDomainName, [NotNull] string apiToken,
        [NotNull] string agentBase, Guid? instanceId = null, Action<FlurlCall>? afterCall = null,
        bool? ignoreCertificateErrors = null)
    {
        var baseApiControllerUri = BuildBaseUri(tenantNameOrDomainName, options, true, false);
        var agentString = GetAgentString(agentBase);

        // An explicit ignoreCertificateErrors argument overrides the configured default;
        // RetryCount is passed on as configured, null included.
        return new F2ApiClient(baseApiControllerUri, apiToken, clientLogger, agentString, instanceId,
            ignoreCertificateErrors ?? options.IgnoreCertificateErrors, options.RetryCount, afterCall);
    }

    public async Task<F2ApiClient> CreateClientAsync([NotNull] string tenantNameOrDomainName,
        [NotNull] string username,
        [NotNull] string password, [NotNull] string agentBase, Guid? instanceId = null, bool logTokenInfo = false,
        Action<FlurlCall>? afterCall = null, bool? ignoreCertificateErrors = null)
    {
        var baseApiControllerUri = BuildBaseUri(tenantNameOrDomainName, options, true, false);
        
        // The token is requested before the client exists, so a failed token request leaves no
        // client in the tracking list.
        var apiToken = await CreateTokenAsync(tenantNameOrDomainName, username, password, agentBase, logTokenInfo);
        var agentString = GetAgentString(agentBase);

        var client = new F2ApiClient(baseApiControllerUri, apiToken, clientLogger, agentString, instanceId,
            ignoreCertificateErrors ?? options.IgnoreCertificateErrors, options.RetryCount,
            afterCall);

        // Clients are tracked for disposal only when the token was not logged; the factory is shared,
        // so the list is locked.
        if (!logTokenInfo)
        {
            lock (createdClientsWithTempToken)
                createdClientsWithTempToken.Add(client);
        }

        return client;
    }
}
