namespace SolriNix.FlurlExtensions
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Threading.Tasks;

    using SolriNix.FrameworkExtensions;

    /// <summary>
    /// An <see cref="HttpContent"/> that yields the data stream as the push-stream that is consumed while data is pulled on the current IO context.
    /// In this case, the stream we read data from is the one provided by the caller of <see cref="FlurlRequestExtensions.UploadFileAsync(Flurl.Http.IFlurlRequest,SolriNix.FrameworkExtensions.AsyncAction{System.IO.Stream},System.Nullable{long},System.Threading.CancellationToken,System.Net.HttpStatusCode[])"/>.
    /// </summary>
    internal class PushStreamDelegateContent : HttpContent
    {
        private readonly AsyncAction<Stream> writer;
        private readonly long? knownLength;


        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="writer">A method that will be called by the underlying Flurl/HttpClient/OS IO subsystems to push-write bytes and asynchronously communicate when done.</param>
        /// <param name="knownLength">Setting the length is optional but makes the process faster (negotiates the size to the server at the beginning) and avoids additional chunking.</param>
        public PushStreamDelegateContent(AsyncAction<Stream> writer, long? knownLength)
        {
            // The writer only runs later, when HttpClient serializes the body, so a null one is
            // rejected here rather than during sending.
            this.writer = writer ?? throw new ArgumentNullException(nameof(writer));
            this.knownLength = knownLength;
        }


        /// <inheritdoc />
        protected override Task SerializeToStreamAsync(Stream stream, TransportContext? context)
            => this.writer(stream);


        /// <inheritdoc />
        protected override bool TryComputeLength(out long length)
        {
            // A known length lets HttpClient send a Content-Length header. Returning false leaves
            // the body unsized, which usually means chunked transfer encoding.
            if (knownLength.HasValue)
            {
                length = knownLength.Value;
                return true;
            }

            // The out value must be assigned even when no length is known. It is ignored because
            // false is returned.
            length = 0;
            return false;
        }
    }
}
