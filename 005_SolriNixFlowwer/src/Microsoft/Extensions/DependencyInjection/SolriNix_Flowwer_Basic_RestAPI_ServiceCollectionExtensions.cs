using System;
using Flurl.Http;

namespace Microsoft.Extensions.DependencyInjection;

public static class SolriNix_Flowwer_Basic_RestAPI_ServiceCollectionExtensions
{
  public static IServiceCollection AddF2APIServices(this IServiceCollection services, Action<SolriNix.Flowwer.Basic.RestAPI.F2API.F2APIOptions>? setupAction = null)
  {
    // Values bound from the "F2API" configuration section are applied first, so a setupAction
    // given here runs after and overrides them.
    services.AddOptions<SolriNix.Flowwer.Basic.RestAPI.F2API.F2APIOptions>()
      .BindConfiguration("F2API");

    if (setupAction != null)
      services.Configure(setupAction);

    // One factory instance is shared for the whole container lifetime.
    services.AddSingleton<SolriNix.Flowwer.Basic.RestAPI.F2API.F2ApiClientFactory>();
    return services;
  }
}
