namespace SolriNix.FlurlExtensions
{
    using System.Net.Http;

    using Flurl.Http.Configuration;

    /// <summary>
    /// An HTTPS client factory that accepts every certificate.
    /// </summary>
    /// <remarks>
    /// This may be useful for local test controllers on X.0.0.1 on a certificate mismatch, or to bypass Content-Security if you want a dynamic root certificate for "everything".
    /// Do not use in productive environments!
    /// </remarks>
    public sealed class UntrustedCertClientFactory : DefaultHttpClientFactory
    {
        /// <inheritdoc />
        public override HttpMessageHandler CreateMessageHandler() => new HttpClientHandler { ServerCertificateCustomValidationCallback = (_, _, _, _) => true };
    }
}
