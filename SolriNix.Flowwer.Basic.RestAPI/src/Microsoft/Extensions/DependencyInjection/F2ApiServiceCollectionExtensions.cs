/*
 * Registers F2APIOptions, filled from the configuration section named by F2APIOptions.SectionName
 * and optionally adjusted by a callback, plus one shared F2ApiClientFactory.
 */
using System;
using SolriNix.Flowwer.Basic.RestAPI.F2API;
using Flurl.Http;

namespace Microsoft.Extensions.DependencyInjection;

public static class F2ApiServiceCollectionExtensions
{
  public static IServiceCollection AddF2APIServices(this IServiceCollection services, Action<F2APIOptions>? setupAction = null)
  {
    services.AddOptions<F2APIOptions>()
      .BindConfiguration(F2APIOptions.SectionName);

    // This is registered after the configuration binding, so values the callback sets override
    // those read from configuration.
    if (setupAction != null)
      services.Configure(setupAction);

    services.AddSingleton<F2ApiClientFactory>();
    return services;
  }
}
