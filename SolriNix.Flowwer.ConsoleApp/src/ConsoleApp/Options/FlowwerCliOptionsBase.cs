/*
 * Holds the command-line switches that the verbs share, and turns them into a connected API
 * client. The parser fills the properties. BuildScope turns them into logging-scope values.
 * BuildApiClientAsync chooses token or username/password login through the factory and builds a
 * user-agent from the git version and commit. Each HTTP call the client makes is passed to
 * AfterCall, which logs it only when --verbose is set.
 */
using System.Diagnostics.CodeAnalysis;
using CommandLine;
using SolriNix.Flowwer.Basic.RestAPI.F2API;
using SolriNix.Flowwer.Elementary;
using Flurl.Http;
using Microsoft.Extensions.Logging;

namespace SolriNix.Flowwer.ConsoleApp.Options
{
    public class FlowwerCliOptionsBase
    {
        /// <summary>
        /// Placeholder values shown in the help examples of derived verbs; protected so those
        /// classes can reach them.
        /// </summary>
        protected const string ExampleApiToken = "*FLOWWER-API-Token*";

        protected const string ExampleUsername = "cli@beispielfirma.eu";

        protected const string ExamplePassword = "TopSecret";

        protected const string ExampleTenant = "beispielfirma";

        private const string AgentBase = "FLOWWER-CLI";

        #region Options

        /// <summary>
        /// Tenantname of FLOWWER-Application
        /// </summary>
        [Option('t', "tenant", MetaValue = "name", Required = true, HelpText = nameof(OptionsResources.BaseTenant), ResourceType = typeof(OptionsResources))]
        public string Tenant { get; set; }

        /// <summary>
        /// SetName puts the token in the apiToken set and username/password in basicAuth. The
        /// parser rejects options from both sets together, and Required applies only within the
        /// chosen set, so a call gives either -a or both -u and -p.
        /// </summary>
        [Option('a', "apitoken", Required = true, SetName = "apiToken", HelpText = nameof(OptionsResources.BaseApiToken), ResourceType = typeof(OptionsResources))]
        public string ApiToken { get; set; }

        [Option('u', "username", Required = true, SetName = "basicAuth", HelpText = nameof(OptionsResources.BaseUsername), ResourceType = typeof(OptionsResources))]
        public string Username { get; set; }

        [Option('p', "password", Required = true, SetName = "basicAuth", HelpText = nameof(OptionsResources.BasePassword), ResourceType = typeof(OptionsResources))]
        public string Password { get; set; }

        [Option('v', "verbose", MetaValue = "true when specified, otherwise false", Required = false, Default = false, HelpText = nameof(OptionsResources.BaseVerbose), ResourceType = typeof(OptionsResources))]
        public bool Verbose { get; set; }

        [Option("showtoken", MetaValue = "true when specified, otherwise false", Required = false, Default = false, HelpText = nameof(OptionsResources.BaseShowToken), ResourceType = typeof(OptionsResources))]
        public bool ShowToken { get; set; }

        [Option("IgnoreCertificateErrors", MetaValue = "true when specified, otherwise false", Required = false, Default = false, HelpText = nameof(OptionsResources.BaseIgnoreCertificateErrors), ResourceType = typeof(OptionsResources))]
        public bool? IgnoreCertificateErrors { get; set; }
        #endregion

        /// <summary>
        /// Virtual so verbs can add entries. The token is reduced to a bool that says whether one
        /// was given, so its text stays out of log scopes; with basic auth and no token the value
        /// is false.
        /// </summary>
        public virtual Dictionary<string, object> BuildScope()
        {
            return new Dictionary<string, object>()
            {
                {"Scope:Tenant", Tenant },
                {"Scope:Username", Username },
                {"Scope:ApiToken", (ApiToken?.Length ?? 0) > 0 }
            };
        }


        /// <summary>
        /// The options argument is read only for IgnoreCertificateErrors, and a null options passes
        /// null on to the factory; tenant and credentials come from this instance.
        /// </summary>
        public async Task<F2ApiClient> BuildApiClientAsync([DisallowNull] F2ApiClientFactory clientFactory, ILogger logger, FlowwerCliOptionsBase options)
        {
            if (options?.IgnoreCertificateErrors == true) logger.LogInformation("Ignore certificate errors is ACTIVE!");

            string agent = F2ApiClientFactory.BuildAgentString(AgentBase, GitInfo.SemVer, GitInfo.Commit);

            F2ApiClient? client;

            // A non-empty token wins: if a username is also set, this branch is taken and username
            // and password are ignored.
            if (!string.IsNullOrEmpty(this.ApiToken))
            {
                client = clientFactory.CreateClient(this.Tenant, this.ApiToken, agent, Program.InstanceId, (call) => AfterCall(call, logger), options?.IgnoreCertificateErrors);
            }
            else
            {
                // Only this branch is awaited, and ShowToken is handed only to it.
                client = await clientFactory.CreateClientAsync(this.Tenant, this.Username, this.Password, agent, Program.InstanceId, this.ShowToken, (call) => AfterCall(call, logger), options?.IgnoreCertificateErrors);
            }

            // A null client from either factory call is logged and turned into an
            // InvalidOperationException, so callers get either a non-null client or an exception.
            if (client == null)
            {
                string message = "Could not create F2ApiClient";
                logger.LogError(message);
                throw new InvalidOperationException(message);
            }

            return client;
        }

        /// <summary>
        /// Given to both factory calls as a lambda that captures the logger; Verbose is read on
        /// each call, not when the client is built.
        /// </summary>
        private void AfterCall(FlurlCall call, ILogger logger)
        {
            if (this.Verbose) logger.LogInformation("[Verbose] Called FLOWWER-API: {Endpoint}", call.ToString());
        }
    }
}
