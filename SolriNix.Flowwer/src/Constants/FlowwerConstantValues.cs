namespace SolriNix.Flowwer.Constants;

/// <summary>
/// Segment values here are compared against configuration keys, so changing them breaks existing
/// deployments.
/// </summary>
public static class FlowwerConstantValues
{
    /// <summary>
    /// Top-of-hour default: A three-hour (negative) offset would be granularity 180
    /// </summary>
    public const int MailerGranularityMinutes = 15;

    /// <summary>
    /// When reading environment variables through GetEnvironmentVariables the 
    /// "NuGet/dotnet-cli-telemetry" leaks into the config, so we have to filter on the environment prefix:
    /// </summary>
    public const string EnvironmentVariablesPrefix = "FLOWWER_";

    /// <summary>
    /// Because our Container-endpoints are defined as node syntax (e.g. "{tenant}-{machine}.x.com"), we want to force a fixed machine-name in appsettings or environment variable. The value is supposed to be an unquoted environment variable name.
    /// </summary>
    public const string MachineNameOverrideKey = "APPSETTINGS_MACHINENAME_OVERRIDE";

    /// <summary>
    /// The vendor/product/instance prefix 
    /// </summary>
    public const string CookieStoragePrefix = nameof(Flowwer);

    /// <summary>
    /// The prefix segment we look for when processing variables that define Flowwer hosting variables, e.g. in <see cref="HostApp"/> discovering "host.url" in configuration
    /// </summary>
    public const string AppSettingsHostPrefix = "host";
}
