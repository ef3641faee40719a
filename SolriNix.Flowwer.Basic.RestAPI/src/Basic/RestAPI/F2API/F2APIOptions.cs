namespace SolriNix.Flowwer.Basic.RestAPI.F2API;

public class F2APIOptions
{
    public const string SectionName = "F2API";
    /// <summary>
    /// Appended to all-digit tenant names and to dotless hosts; an optional ":port" part sets the
    /// port.
    /// </summary>
    public string DefaultDomainSuffix { get; set; } = ".tenant-host.example";
    /// <summary>
    /// Prefixed directly to tenant names, so it must include "://".
    /// </summary>
    public string DefaultProtocol { get; set; } = "https://";

    /// <summary>
    /// default <see cref="SolriNix.Flowwer.Basic.RestAPI.F2API.F2ApiClient.Retries" /> 
    /// <para><b>CAUTION:</b> any endpoint may be flooded by your application. Please think wisely about this value.</para>
    /// </summary>
    public int? RetryCount { get; set; }

    /// <summary>
    /// Used when a client is created without an explicit certificate setting.
    /// </summary>
    public bool IgnoreCertificateErrors { get; set; }
}
