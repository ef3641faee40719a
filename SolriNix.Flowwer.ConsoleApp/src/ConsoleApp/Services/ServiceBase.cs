/*
 * Base for the console services: it holds the API client factory and logger and wraps a service's
 * API work in ExecuteSafeAsync. That method opens a logging scope naming the calling method,
 * awaits the work and turns each exception into a log entry. Every catch returns default(T), so
 * callers get null or a default value instead of an exception and must check for it.
 */
namespace SolriNix.Flowwer.ConsoleApp.Services
{
    using System.Runtime.CompilerServices;
    using SolriNix.Flowwer.Basic.RestAPI.F2API;
    using SolriNix.Flowwer.ConsoleApp.Options;
    using SolriNix.FlurlExtensions;
    using SolriNix.FrameworkExtensions;
    using Flurl.Http;
    using Microsoft.Extensions.Logging;

    public abstract class ServiceBase
    {
        protected ServiceBase(F2ApiClientFactory clientFactory, ILogger logger)
        {
            this.ClientFactory = clientFactory;
            this.Logger = logger;
        }

        protected F2ApiClientFactory ClientFactory { get; }

        protected ILogger Logger { get; }

        /// <summary>
        /// callerMemberName is filled in automatically with the calling method's name, e.g.
        /// "GetStatusAsync", unless a caller passes it explicitly.
        /// </summary>
        protected async Task<T> ExecuteSafeAsync<T>(FlowwerCliOptionsBase option, AsyncFunc<T> payload, [CallerMemberName] string? callerMemberName = null)
        {
            Dictionary<string, object?> scopeValues = new()
            {
                { "CallerMemberName", callerMemberName },
            };
            // BeginScope may return null, which is why the finally block disposes with a null
            // check.
            var loggerScope = this.Logger.BeginScope(scopeValues);
            try
            {
                return await payload();
            }
            catch (FlurlHttpException ex) when (ex.Call.Response?.StatusCode == 401)
            {
                this.Logger.LogWarning("Unauthorized while trying to create token for {Username} in {Tenant}", option.Username, option.Tenant);
                return default;
            }
            catch (FlurlHttpException ex) when (!ex.Call.Completed)
            {
                this.Logger.LogWarning("Cannot complete call! (Tenant: {Tenant}): {ErrorMessage}", option.Tenant, ex.Message);
                return default;
            }
            catch (FlurlHttpException ex)
            {
                var responseString = await ex.GetResponseStringAsync();
                // Bodies longer than 1003 characters are cut to the first 500, "..." and the last
                // 500, which is exactly 1003; e.g. a 5000-character body is logged as 1003
                // characters. The full body is also added to the scope dictionary. Shorter bodies
                // are logged unchanged, because cutting them would not make them shorter.
                if (responseString?.Length > 1003)
                {
                    scopeValues.Add("FullResponseString", responseString);
                    responseString = $"{responseString[..500]}...{responseString[^500..]}";
                }

                // Username is null when an API token is used, so "<API-TOKEN>" is logged in its
                // place.
                this.Logger.LogError(ex, "HTTP-{HttpStatus} Error executing API-Request to {Tenant} using {Username}: {ErrorMessage}\r\n{ResponseString}", ex.StatusCode, option.Tenant, option.Username ?? "<API-TOKEN>", ex.Message, responseString ?? "<EMPTY RESPONSE>");
                return default;
            }
            catch (WebApiException ex)
            {
                // The detail is added to the message only when it holds text; otherwise only the
                // title is logged.
                if (string.IsNullOrWhiteSpace(ex.Problem.Detail))
                {
                    this.Logger.LogError(ex, "API Error ({HttpStatus}) while communicating with {Tenant} using {Username}: {ProblemTitle}", ex.HttpStatus, option.Tenant, option.Username ?? "<API-TOKEN>", ex.Problem.Title);
                }
                else
                {
                    this.Logger.LogError(ex, "API Error ({HttpStatus}) while communicating with {Tenant} using {Username}: {ProblemTitle} - {ProblemDetail}", ex.HttpStatus, option.Tenant, option.Username ?? "<API-TOKEN>", ex.Problem.Title, ex.Problem.Detail);
                }

                return default;
            }
            catch (Exception ex)
            {
                this.Logger.LogError(ex, "Error while communicating with {Tenant} using {Username}: {ErrorMessage}", option.Tenant, option.Username ?? "<API-TOKEN>", ex.Message);
                return default;
            }
            finally
            {
                // Runs after success and after every handled error, so the scope always closes.
                loggerScope?.Dispose();
            }
        }
    }
}
