/*
 * Fetches a user record through an API client built from the options and returns its display name
 * with the tenant name. The work runs inside a scope of the option values and inside
 * ExecuteSafeAsync, which turns a failure into a null result.
 */
namespace SolriNix.Flowwer.ConsoleApp.Services
{
    using SolriNix.Flowwer.Basic.RestAPI.F2API;
    using SolriNix.Flowwer.ConsoleApp.Options;
    using Microsoft.Extensions.Logging;

    public record UserInfoResult
    {
        public string? TenantName { get; set; }

        public string? DisplayName { get; set; }
    }

    public class UsersService : ServiceBase
    {
        public UsersService(F2ApiClientFactory clientFactory, ILogger<UsersService> logger)
            : base(clientFactory, logger)
        {
        }

        public async Task<UserInfoResult?> GetStatusAsync(UserOption option)
        {
            using var scope = this.Logger.BeginScope(option.BuildScope());

            return await this.ExecuteSafeAsync(option, async () =>
            {
                var client = await option.BuildApiClientAsync(this.ClientFactory, this.Logger, option);
                var user = await client.GetUserAsync();

                var res = new UserInfoResult
                {
                    TenantName = option.Tenant,
                    DisplayName = user.DisplayName,
                };

                // This line runs only after a successful call; on failure ExecuteSafeAsync logs
                // the error instead.
                this.Logger.LogInformation("DisplayName: {DisplayName}", res.DisplayName);

                return res;
            });
        }
    }
}
