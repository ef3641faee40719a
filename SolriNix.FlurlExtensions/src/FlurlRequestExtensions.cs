namespace SolriNix.FlurlExtensions
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Net.Sockets;
    using System.Threading;
    using System.Threading.Tasks;

    using SolriNix.FrameworkExtensions;
    using SolriNix.FrameworkExtensions.Http;

    using Flurl;
    using Flurl.Http;
    using Flurl.Http.Configuration;
    using Flurl.Http.Content;

    /// <summary>
    /// Provides <see cref="IFlurlRequest"/> extensions.
    /// </summary>
    public static class FlurlRequestExtensions
    {
        /// <summary>
        /// Content-Type header for binary data
        /// </summary>
        public const string ContentTypeOctetStream = "application/octet-stream";

        
        /// <summary>
        /// Content-Type header for JSON data
        /// </summary>
        public const string ContentTypeJson = "application/json";

        
        /// <summary>
        /// Content-Type header for ProblemJSON data
        /// </summary>
        public const string ContentTypeProblemJson = "application/problem+json";


        /// <summary>
        /// Re-usable initialized <see cref="MediaTypeHeaderValue"/> instance for <see cref="OctetStreamMediaTypeHeaderValue"/>
        /// </summary>
        /// <remarks>Common use-case: use <see cref="HttpContent.Headers"/> and set <see cref="HttpContentHeaders.ContentType"/> to this value.</remarks>
        public static readonly MediaTypeHeaderValue OctetStreamMediaTypeHeaderValue = new MediaTypeHeaderValue(ContentTypeOctetStream);


        /// <summary>
        /// The default number of retries when calling a Flurl Request
        /// </summary>
        public const int DefaultRetries = 10;

        /// <summary>
        /// Number of bytes in one MiB, as used by our chosen default timeout algorithm.
        /// </summary>
        public const double MiB = 1024.0 * 1024.0;


        /// <summary>
        /// Sends the request
        /// </summary>
        public static Task<IFlurlResponse> WithRetry(this IFlurlRequest request, AsyncFunc<IFlurlRequest, IFlurlResponse> starter, int maxRetries = DefaultRetries) =>
            WithRetry(request, starter, LogWarningToConsole, maxRetries);

        /// <summary>
        /// Sends the request
        /// </summary>
        public static Task<IFlurlResponse> WithRetry(this IFlurlRequest request, AsyncFunc<IFlurlRequest, IFlurlResponse> starter, Action<string, Exception> warningLogger, int maxRetries = DefaultRetries) =>
            RetryWhenOffline(() => starter(request), warningLogger, maxRetries);


        /// <summary>
        /// Determines if the given fhe is an offline error we should retry on,
        /// due to the service not yet being available or not yet being available again after a restart.
        /// </summary>
        public static bool IsOfflineStatus(this FlurlHttpException fhe, out string? detail)
        {
            if (fhe.InnerException is null &&
                fhe.Call.HttpResponseMessage.StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                detail = fhe.Call.HttpResponseMessage.StatusCode.ToString();
                return true;
            }

            if (fhe.InnerException is HttpRequestException hre &&
                hre.InnerException is SocketException se &&
                se.SocketErrorCode == SocketError.ConnectionRefused)
            {
                detail = se.SocketErrorCode.ToString();
                return true;
            }

            detail = null;
            return false;
        }


        /// <summary>
        /// Re-executes a task inside an offline-check-retry loop.
        /// 1s delay between retries.
        /// </summary>
        /// <typeparam name="T">Any return type</typeparam>
        /// <param name="starter">Delegate to execute the task that should be retried.</param>
        /// <param name="warningLogger">The <paramref name="warningLogger"/> gets a message and exception to log, if a wanted <see cref="IsOfflineStatus"/> happens.</param>
        /// <param name="maxRetries">Max retries.</param>
        public static async Task<T> RetryWhenOffline<T>(AsyncFunc<T> starter, Action<string, Exception> warningLogger, int maxRetries = DefaultRetries)
        {
            if (warningLogger == null)
            {
                throw new ArgumentNullException(nameof(warningLogger));
            }

            var retries = 0;
            while (true)
            {
                try
                {
                    return await starter().ConfigureAwait(false);
                }
                catch (FlurlHttpException ex) when (ex.IsOfflineStatus(out var status))
                {
                    if (++retries > maxRetries)
                    {
                        throw;
                    }

                    warningLogger($"[{status}] retry #{retries} after 1s: {ex.Call}", ex);
                    await Task.Delay(1000).ConfigureAwait(false);
                }
            }
        }


        /// <summary>
        /// Simple wrapper that extracts ASP.Net Web API Problem data from the JSON response and catches/rethrows <see cref="TaskCanceledException"/>/<see cref="OperationCanceledException"/>.
        /// This helps the HMI to process errors more specifically and convert them to its localized texts.
        /// </summary>
        public static async Task<T> HandleWebApiExceptionsAsync<T>(this Task<T> task)
        {
            try
            {
                return await task.ConfigureAwait(false);
            }
            catch (FlurlHttpException ex)
            {
                if (ex.InnerException is OperationCanceledException oce)
                {
                    // same as the inner contains but with our type, to help catch.
                    throw new OperationCanceledException(oce.Message, ex, oce.CancellationToken);
                }

                if (ex.Call.Response?.ResponseMessage == null)
                {
                    throw;
                }

                var contentType = ex.Call.Response?.ResponseMessage?.Content?.Headers?.ContentType?.MediaType;
                var json = contentType != null &&
                           (contentType.StartsWith(ContentTypeJson) || contentType.StartsWith(ContentTypeProblemJson));
                if (!json)
                {
                    throw;
                }

                WebApiProblem? problem;
                try
                {
                    problem = await ex.GetResponseJsonAsync<WebApiProblem>().ConfigureAwait(false);
                }
                catch
                {
                    problem = null;
                }

                if (string.IsNullOrEmpty(problem?.Title) && string.IsNullOrEmpty(problem?.Detail))
                {
                    throw;
                }

                problem.Status ??= ex.Call.Response?.StatusCode;
                throw new WebApiException(problem, ex);
            }
        }

        /// <summary>
        /// Receive and parse the response as JSON, then handle WebApi exceptions via <see cref="HandleWebApiExceptionsAsync{T}(Task{T})"/>
        /// </summary>
        public static Task<T> ReceiveJsonHandleWebApiExceptionsAsync<T>(this Task<IFlurlResponse> response) => response.ReceiveJson<T>().HandleWebApiExceptionsAsync();


        /// <summary>
        /// Optionally append a segment, representing a value, to the path portion of the URL.
        /// If the value is null, it will not be appended.
        /// Segment separators will be handled for you. URL-encoding will also be applied.
        /// </summary>
        public static IFlurlRequest AppendOptionalPathSegment<T>(this IFlurlRequest request, T? segment) where T : struct
        {
            if (segment.HasValue)
            {
                request.AppendPathSegment(segment, fullyEncode: false);
            }

            return request;
        }

        /// <summary>
        /// Optionally append a segment, representing a value, to the path portion of the URL.
        /// If the value is null, it will not be appended.
        /// Segment separators will be handled for you. URL-encoding will also be applied.
        /// </summary>
        public static Url AppendOptionalPathSegment<T>(this Url request, T? segment) where T : struct
        {
            if (segment is not null)
            {
                request.AppendPathSegment(segment, fullyEncode: false);
            }

            return request;
        }

        /// <summary>
        /// Optionally append a segment, representing a value, to the path portion of the URL.
        /// If the value is null, it will not be appended.
        /// Segment separators will be handled for you. URL-encoding will also be applied.
        /// </summary>
        public static IFlurlRequest AppendOptionalPathSegment(this IFlurlRequest request, string? segment)
        {
            if (!string.IsNullOrWhiteSpace(segment))
            {
                request.AppendPathSegment(segment, fullyEncode: false);
            }

            return request;
        }


        /// <summary>
        /// Adds the JSON content type to the Accept header.
        /// Can be useful for APIs which return depending on it
        /// </summary>
        public static IFlurlRequest ExpectJsonResult(this IFlurlRequest request) => request.WithHeader("Accept", ContentTypeJson);


        /// <summary>
        /// For parsing pre-made URLs in Flurl the "#" must be escaped.
        /// This is done by default on GET requests, this method is a shortcut for others wanting to make a GET Request with a custom Verb.
        /// </summary>
        public static IFlurlRequest RepairNumberCharacter(this IFlurlRequest request)
        {
            request.Url = request.Url.RepairNumberCharacter();
            return request;
        }

        /// <summary>
        /// For parsing pre-made URLs in Flurl the "#" must be escaped.
        /// This is done by default on GET requests, this method is a shortcut for others wanting to make a GET Request with a custom Verb.
        /// </summary>
        public static Url RepairNumberCharacter(this Url url)
        {
            url.Path = url.Path.Replace("#", "%23");
            return url;
        }


        /// <summary>
        /// Perform a generic GET request on <paramref name="client" />, asynchronously.
        /// </summary>
        /// <typeparam name="T">Any response type</typeparam>
        /// <param name="client">The IFlurlRequest instance.</param>
        /// <param name="cancellationToken">A CancellationToken that can be used to cancel the call.</param>
        /// <param name="completionOption">An optional value representing when the operation should be considered complete.</param>
        /// <returns>
        ///     A Task whose result is an object containing the body of the HTTP response.
        /// </returns>
        public static Task<T> GetJsonHandleWebApiExceptionsAsync<T>(this IFlurlRequest client, CancellationToken cancellationToken = default, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead) => client.ExpectJsonResult().GetJsonAsync<T>(cancellationToken, completionOption).HandleWebApiExceptionsAsync();


        /// <summary>
        /// Wraps <see cref="GetJsonHandleWebApiExceptionsAsync"/>/><typeparamref name="T"/>/> to <see cref="List{T}"/>, asynchronously.
        /// </summary>
        /// <typeparam name="T">Any response type</typeparam>
        /// <param name="client">The IFlurlRequest instance.</param>
        /// <param name="cancellationToken">A CancellationToken that can be used to cancel the call.</param>
        /// <param name="completionOption">An optional value representing when the operation should be considered complete.</param>
        /// <returns>
        ///     A Task whose result is an object containing the body of the HTTP response.
        /// </returns>
        public static Task<List<T>> GetJsonListHandleWebApiExceptionsAsync<T>(this IFlurlRequest client, CancellationToken cancellationToken = default, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead) => client.ExpectJsonResult().GetJsonAsync<List<T>>(cancellationToken, completionOption).HandleWebApiExceptionsAsync();


        /// <summary>
        /// Wraps <see cref="GetJsonHandleWebApiExceptionsAsync"/>/><typeparamref name="T"/>/> to <see cref="IReadOnlyCollection{T}"/>, asynchronously.
        /// </summary>
        /// <typeparam name="T">Any response type</typeparam>
        /// <param name="client">The IFlurlRequest instance.</param>
        /// <param name="cancellationToken">A CancellationToken that can be used to cancel the call.</param>
        /// <param name="completionOption">An optional value representing when the operation should be considered complete.</param>
        /// <returns>
        ///     A Task whose result is an object containing the body of the HTTP response.
        /// </returns>
        public static Task<IReadOnlyCollection<T>> GetJsonCollectionHandleWebApiExceptionsAsync<T>(this IFlurlRequest client, CancellationToken cancellationToken = default, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead) => client.ExpectJsonResult().GetJsonAsync<IReadOnlyCollection<T>>(cancellationToken, completionOption).HandleWebApiExceptionsAsync();


        /// <summary>
        /// Using the WebAPI JSON deserializer, parse the content of an HTTP response as an object of type T, asynchronously.
        /// </summary>
        /// <typeparam name="T">Any response type</typeparam>
        /// <param name="client">The IFlurlRequest instance.</param>
        /// <param name="data">Any object. It must be serializable, or at least convertible, by the mapper configured in JsonSerializer.</param>
        /// <param name="cancellationToken">A CancellationToken that can be used to cancel the call.</param>
        /// <param name="completionOption">An optional value representing when the operation should be considered complete.</param>
        /// <returns>
        ///     A Task whose result is an object containing the body of the HTTP response.
        /// </returns>
        public static Task<T> PostAndReceiveJsonHandleWebApiExceptionsAsync<T>(this IFlurlRequest client, object data, CancellationToken cancellationToken = default, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead) => client.ExpectJsonResult().PostJsonAsync(data, cancellationToken, completionOption).ReceiveJsonHandleWebApiExceptionsAsync<T>();


        /// <summary>
        /// Using the WebAPI JSON deserializer, parse the content of an HTTP response as an object of type T, asynchronously.
        /// </summary>
        /// <typeparam name="T">Any response type</typeparam>
        /// <param name="client">The IFlurlRequest instance.</param>
        /// <param name="data">Any object. It must be serializable, or at least convertible, by the mapper configured in JsonSerializer.</param>
        /// <param name="cancellationToken">A CancellationToken that can be used to cancel the call.</param>
        /// <param name="completionOption">An optional value representing when the operation should be considered complete.</param>
        /// <returns>
        ///     A Task whose result is an object containing the body of the HTTP response.
        /// </returns>
        public static Task<T> PatchAndReceiveJsonHandleWebApiExceptionsAsync<T>(this IFlurlRequest client, object data, CancellationToken cancellationToken = default, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead) => client.ExpectJsonResult().PatchJsonAsync(data, cancellationToken, completionOption).ReceiveJsonHandleWebApiExceptionsAsync<T>();


        /// <summary>
        /// Using the WebAPI JSON deserializer, parse the content of an HTTP response as an object of type T, asynchronously.
        /// </summary>
        /// <typeparam name="T">Any response type</typeparam>
        /// <param name="client">The IFlurlRequest instance.</param>
        /// <param name="data">Any object. It must be serializable, or at least convertible, by the mapper configured in JsonSerializer.</param>
        /// <param name="cancellationToken">A CancellationToken that can be used to cancel the call.</param>
        /// <param name="completionOption">An optional value representing when the operation should be considered complete.</param>
        /// <returns>
        ///     A Task whose result is an object containing the body of the HTTP response.
        /// </returns>
        public static Task<T> PutAndReceiveJsonHandleWebApiExceptionsAsync<T>(this IFlurlRequest client, object data, CancellationToken cancellationToken = default, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead) => client.ExpectJsonResult().PutJsonAsync(data, cancellationToken, completionOption).ReceiveJsonHandleWebApiExceptionsAsync<T>();

        /// <summary>
        /// Using the WebAPI JSON deserializer, parse the content of an HTTP response as an object of type T, asynchronously.
        /// </summary>
        /// <typeparam name="T">Any response type</typeparam>
        /// <param name="client">The IFlurlRequest instance.</param>
        /// <param name="data">Any object. It must be serializable, or at least convertible, by the mapper configured in JsonSerializer.</param>
        /// <param name="cancellationToken">A CancellationToken that can be used to cancel the call.</param>
        /// <param name="completionOption">An optional value representing when the operation should be considered complete.</param>
        /// <returns>
        ///     A Task whose result is an object containing the body of the HTTP response.
        /// </returns>
        public static Task<T> DeleteAndReceiveJsonHandleWebApiExceptionsAsync<T>(this IFlurlRequest client, object data, CancellationToken cancellationToken = default, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead) => client.SendAndReceiveJsonHandleWebApiExceptionsAsync<T>(HttpMethod.Delete, data != null ? new CapturedJsonContent(client.Settings.JsonSerializer.Serialize(data)) : null, cancellationToken, completionOption);


        /// <summary>
        /// Generic delete with body extension.
        /// Calls SendAsync with the delete verb and a given Body.
        /// </summary>
        public static Task<IFlurlResponse> DeleteJsonAsync(this IFlurlRequest request, object data, CancellationToken cancellationToken = default,
            HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead)
        {
                var content = new CapturedJsonContent(request.Settings.JsonSerializer.Serialize(data));
                return request.SendAsync(HttpMethod.Delete, content, cancellationToken, completionOption);
        }

        /// <summary>
        /// Generic delete with body extension, combined with <see cref="HandleWebApiExceptionsAsync"/>
        /// </summary>
        public static Task<IFlurlResponse> DeleteJsonHandleWebApiExceptionsAsync(this IFlurlRequest request, object data, CancellationToken cancellationToken = default,
            HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead) => request.DeleteJsonAsync(data, cancellationToken, completionOption).HandleWebApiExceptionsAsync();


        /// <summary>
        /// Generic method to call a certain HTTP verb and validate its result.
        /// </summary>
        public static Task<IFlurlResponse> SendAndHandleWebApiExceptionsAsync(this IFlurlRequest client, HttpMethod verb, CancellationToken cancellationToken = default, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead) =>
            client.SendAndHandleWebApiExceptionsAsync(verb, null, cancellationToken, completionOption);

        /// <summary>
        /// Generic method to call a certain HTTP verb and validate its result.
        /// </summary>
        public static Task<IFlurlResponse> SendAndHandleWebApiExceptionsAsync(this IFlurlRequest client, HttpMethod verb, HttpContent? content, CancellationToken cancellationToken = default, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead) => client.SendAsync(verb, content, cancellationToken, completionOption).HandleWebApiExceptionsAsync();

        /// <summary>
        /// Generic method to call a certain HTTP verb, set the expected content type to JSON and then Deserialize the result as <typeparamref name="T"/>.
        /// </summary>
        public static Task<T> SendAndReceiveJsonHandleWebApiExceptionsAsync<T>(this IFlurlRequest client, HttpMethod verb, HttpContent? content, CancellationToken cancellationToken = default, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead) => client.ExpectJsonResult().SendAsync(verb, content, cancellationToken, completionOption).ReceiveJsonHandleWebApiExceptionsAsync<T>();


        /// <summary>
        /// Controlled, unbuffered download of a response.
        /// </summary>
        public static Task<IFlurlResponse> GetResponseHandleWebApiExceptionsAsync(this IFlurlRequest client, bool doBuffer, CancellationToken cancellation = default) => client.GetAsync(cancellation, doBuffer ? HttpCompletionOption.ResponseContentRead : HttpCompletionOption.ResponseHeadersRead).HandleWebApiExceptionsAsync();


        /// <summary>
        /// Uploads a stream to a receiving endpoint.
        /// </summary>
        /// <param name="client">The HTTP resource.</param>
        /// <param name="data">The local data stream to read.</param>
        /// <param name="cancellation">Control the cancellation of the upload.</param>
        /// <param name="additionalAllowedStatusCodes">0 if unsure. Sets the list of accepted HTTP response codes. 200 / OK is always ok. 0..n additional ones.</param>
        /// <returns>The response.</returns>
        /// <remarks>
        /// Be advised that this method will automatically tailor the timeout for the request.
        /// The timeout is 10 minutes if the data stream is non-seekable, so you may need to set the <see cref="Url.Timeout"/> manually.
        /// Also the HttpClient will start consuming the data stream only when it is going to send the payload, so the timeout shouldn't burn while other read operations are NOT in progress.
        /// </remarks>
        public static Task<IFlurlResponse> UploadFileAsync(this IFlurlRequest client, Stream data, CancellationToken cancellation, params HttpStatusCode[] additionalAllowedStatusCodes) =>
            UploadFileAsync(client, data, cancellation, HttpMethod.Post, additionalAllowedStatusCodes);


        /// <summary>
        /// Uploads a stream to a receiving endpoint.
        /// </summary>
        /// <param name="client">The HTTP resource.</param>
        /// <param name="data">The local data stream to read.</param>
        /// <param name="cancellation">Control the cancellation of the upload.</param>
        /// <param name="verb">The HTTP verb to use for the request.</param>
        /// <param name="additionalAllowedStatusCodes">0 if unsure. Sets the list of accepted HTTP response codes. 200 / OK is always ok. 0..n additional ones.</param>
        /// <returns>The response.</returns>
        /// <remarks>
        /// Be advised that this method will automatically tailor the timeout for the request.
        /// The timeout is 10 minutes if the data stream is non-seekable, so you may need to set the <see cref="Url.Timeout"/> manually.
        /// Also the HttpClient will start consuming the data stream only when it is going to send the payload, so the timeout shouldn't burn while other read operations are NOT in progress.
        /// </remarks>
        public static async Task<IFlurlResponse> UploadFileAsync(this IFlurlRequest client, Stream data, CancellationToken cancellation, HttpMethod verb, params HttpStatusCode[] additionalAllowedStatusCodes)
        {
            using var streamContent = new StreamContent(data, 80 * 1024)
            {
                Headers = { ContentType = OctetStreamMediaTypeHeaderValue }
            };

            // best-effort attempt to estimate the transfer time: 1 min per MiB, at least 1 min, 10 min for non-seekable streams
            var estimatedMinutes = Math.Max(1, data.CanSeek ? data.Length / MiB : 10.0);

            return await client
                .WithTimeout(TimeSpan.FromMinutes(estimatedMinutes))
                .AllowHttpStatus(additionalAllowedStatusCodes ?? Array.Empty<HttpStatusCode>())
                .SendAsync(verb, streamContent, cancellation)
                .HandleWebApiExceptionsAsync()
                .ConfigureAwait(false);
        }


        /// <summary>
        /// Upload stream support with a "writer" callback that can push Bytes.
        /// </summary>
        /// <param name="client">The HTTP resource.</param>
        /// <param name="dataWriter">A method that will be called by the underlying Flurl/HttpClient/OS IO subsystems to push-write bytes and asynchronously communicate when done.</param>
        /// <param name="knownDataLength">Setting the length is optional but makes the process faster (negotiates the size to the server at the beginning) and avoids additional chunking.</param>
        /// <param name="cancellation">Control the cancellation of the upload.</param>
        /// <param name="additionalAllowedStatusCodes">0 if unsure. Sets the list of accepted HTTP response codes. 200 / OK is always ok. 0..n additional ones.</param>
        /// <returns>The response.</returns>
        /// <remarks>
        /// Be advised that this method will automatically tailor the timeout for the request.
        /// Also the HttpClient will start calling writes on the data stream only when it is going to send the payload, so the timeout shouldn't burn while other
        /// read operations areNOT in progress.
        /// </remarks>
        public static Task<IFlurlResponse> UploadFileAsync(this IFlurlRequest client, AsyncAction<Stream> dataWriter, long? knownDataLength, CancellationToken cancellation, params HttpStatusCode[] additionalAllowedStatusCodes) =>
            UploadFileAsync(client, dataWriter, knownDataLength, cancellation, HttpMethod.Post, additionalAllowedStatusCodes);

        /// <summary>
        /// Upload stream support with a "writer" callback that can push Bytes.
        /// </summary>
        /// <param name="client">The HTTP resource.</param>
        /// <param name="dataWriter">A method that will be called by the underlying Flurl/HttpClient/OS IO subsystems to push-write bytes and asynchronously communicate when done.</param>
        /// <param name="knownDataLength">Setting the length is optional but makes the process faster (negotiates the size to the server at the beginning) and avoids additional chunking.</param>
        /// <param name="cancellation">Control the cancellation of the upload.</param>
        /// <param name="verb">The HTTP verb to use for the request.</param>
        /// <param name="additionalAllowedStatusCodes">0 if unsure. Sets the list of accepted HTTP response codes. 200 / OK is always ok. 0..n additional ones.</param>
        /// <returns>The response.</returns>
        /// <remarks>
        /// Be advised that this method will automatically tailor the timeout for the request.
        /// Also the HttpClient will start calling writes on the data stream only when it is going to send the payload, so the timeout shouldn't burn while other
        /// read operations areNOT in progress.
        /// </remarks>
        public static async Task<IFlurlResponse> UploadFileAsync(this IFlurlRequest client, AsyncAction<Stream> dataWriter, long? knownDataLength, CancellationToken cancellation, HttpMethod verb, params HttpStatusCode[] additionalAllowedStatusCodes)
        {
            using var httpContent = new PushStreamDelegateContent(dataWriter, knownDataLength)
            {
                Headers = { ContentType = OctetStreamMediaTypeHeaderValue }
            };

            // best-effort attempt to estimate the transfer time: 30 sec plus 2 min per MiB, 10 min for an unknown length
            var estimatedMinutes = knownDataLength.HasValue ? knownDataLength.Value * 2 / MiB : 9.5;

            return await client
                .WithTimeout(TimeSpan.FromMinutes(0.5 + estimatedMinutes))
                .AllowHttpStatus(additionalAllowedStatusCodes ?? Array.Empty<HttpStatusCode>())
                .SendAsync(verb, httpContent, cancellation)
                .HandleWebApiExceptionsAsync()
                .ConfigureAwait(false);
        }


        /// <summary>
        /// Uploads a stream to a receiving endpoint and parse the answer as JSON.
        /// </summary>
        /// <typeparam name="T">Any return type.</typeparam>
        /// <param name="client">The HTTP resource.</param>
        /// <param name="data">The local data stream to read.</param>
        /// <param name="cancellation">Control the cancellation of the upload.</param>
        /// <param name="additionalAllowedStatusCodes">0 if unsure. Sets the list of accepted HTTP response codes. 200 / OK is always ok. 0..n additional ones.</param>
        /// <returns>The JSON-Object result.</returns>
        /// <remarks>
        /// Be advised that this method will automatically tailor the timeout for the request.
        /// The timeout is 10 minutes if the data stream is non-seekable, so you may need to set the <see cref="Url.Timeout"/> manually.
        /// Also the HttpClient will start consuming the data stream only when it is going to send the payload, so the timeout shouldn't burn while other read operations are NOT in progress.
        /// </remarks>
        public static Task<T> UploadFileReceiveJsonAsync<T>(this IFlurlRequest client, Stream data, CancellationToken cancellation, params HttpStatusCode[] additionalAllowedStatusCodes) =>
            UploadFileReceiveJsonAsync<T>(client, data, cancellation, HttpMethod.Post, additionalAllowedStatusCodes);

        /// <summary>
        /// Upload stream support with a "writer" callback that can push Bytes.
        /// </summary>
        /// <typeparam name="T">Any return type.</typeparam>
        /// <param name="client">The HTTP resource.</param>
        /// <param name="dataWriter">A method that will be called by the underlying Flurl/HttpClient/OS IO subsystems to push-write bytes and asynchronously communicate when done.</param>
        /// <param name="knownDataLength">Setting the length is optional but makes the process faster (negotiates the size to the server at the beginning) and avoids additional chunking.</param>
        /// <param name="cancellation">Control the cancellation of the upload.</param>
        /// <param name="additionalAllowedStatusCodes">0 if unsure. Sets the list of accepted HTTP response codes. 200 / OK is always ok. 0..n additional ones.</param>
        /// <returns>The JSON-Object result.</returns>
        /// <remarks>
        /// Be advised that this method will automatically tailor the timeout for the request.
        /// Also the HttpClient will start calling writes on the data stream only when it is going to send the payload, so the timeout shouldn't burn while other
        /// read operations areNOT in progress.
        /// </remarks>
        public static Task<T> UploadFileReceiveJsonAsync<T>(this IFlurlRequest client, AsyncAction<Stream> dataWriter, long? knownDataLength, CancellationToken cancellation, params HttpStatusCode[] additionalAllowedStatusCodes) =>
            UploadFileReceiveJsonAsync<T>(client, dataWriter, knownDataLength, cancellation, HttpMethod.Post, additionalAllowedStatusCodes);


        /// <summary>
        /// Uploads a stream to a receiving endpoint and parse the answer as JSON.
        /// </summary>
        /// <typeparam name="T">Any return type.</typeparam>
        /// <param name="client">The HTTP resource.</param>
        /// <param name="data">The local data stream to read.</param>
        /// <param name="cancellation">Control the cancellation of the upload.</param>
        /// <param name="verb">The HTTP verb to use for the request.</param>
        /// <param name="additionalAllowedStatusCodes">0 if unsure. Sets the list of accepted HTTP response codes. 200 / OK is always ok. 0..n additional ones.</param>
        /// <returns>The JSON-Object result.</returns>
        /// <remarks>
        /// Be advised that this method will automatically tailor the timeout for the request.
        /// The timeout is 10 minutes if the data stream is non-seekable, so you may need to set the <see cref="Url.Timeout"/> manually.
        /// Also the HttpClient will start consuming the data stream only when it is going to send the payload, so the timeout shouldn't burn while other read operations are NOT in progress.
        /// </remarks>
        public static Task<T> UploadFileReceiveJsonAsync<T>(this IFlurlRequest client, Stream data, CancellationToken cancellation, HttpMethod verb, params HttpStatusCode[] additionalAllowedStatusCodes) =>
            client
                .ExpectJsonResult()
                .UploadFileAsync(data, cancellation, verb, additionalAllowedStatusCodes)
                .ReceiveJsonHandleWebApiExceptionsAsync<T>();

        /// <summary>
        /// Upload stream support with a "writer" callback that can push Bytes.
        /// </summary>
        /// <typeparam name="T">Any return type.</typeparam>
        /// <param name="client">The HTTP resource.</param>
        /// <param name="dataWriter">A method that will be called by the underlying Flurl/HttpClient/OS IO subsystems to push-write bytes and asynchronously communicate when done.</param>
        /// <param name="knownDataLength">Setting the length is optional but makes the process faster (negotiates the size to the server at the beginning) and avoids additional chunking.</param>
        /// <param name="cancellation">Control the cancellation of the upload.</param>
        /// <param name="verb">The HTTP verb to use for the request.</param>
        /// <param name="additionalAllowedStatusCodes">0 if unsure. Sets the list of accepted HTTP response codes. 200 / OK is always ok. 0..n additional ones.</param>
        /// <returns>The JSON-Object result.</returns>
        /// <remarks>
        /// Be advised that this method will automatically tailor the timeout for the request.
        /// Also the HttpClient will start calling writes on the data stream only when it is going to send the payload, so the timeout shouldn't burn while other
        /// read operations areNOT in progress.
        /// </remarks>
        public static Task<T> UploadFileReceiveJsonAsync<T>(this IFlurlRequest client, AsyncAction<Stream> dataWriter, long? knownDataLength, CancellationToken cancellation, HttpMethod verb, params HttpStatusCode[] additionalAllowedStatusCodes) =>
            client
                .ExpectJsonResult()
                .UploadFileAsync(dataWriter, knownDataLength, cancellation, verb, additionalAllowedStatusCodes)
                .ReceiveJsonHandleWebApiExceptionsAsync<T>();


        /// <summary>
        /// Unwraps a <see cref="IFlurlResponse"/> to it's <see cref="HttpResponseMessage" />.
        /// </summary>
        public static async Task<HttpResponseMessage> UnwrapAsync(this Task<IFlurlResponse> flurlResponseTask)
        {
            var flurlResponse = await flurlResponseTask.ConfigureAwait(false);
            return flurlResponse.ResponseMessage;
        }


        /// <summary>
        /// Get the download stream of an <see cref="HttpResponseMessage"/> from a "data" GET request, inside a handler callback.
        /// Once the handler returns, the stream is disposed, all other resources are disposed, as well.
        /// </summary>
        /// <typeparam name="T">Return type from other HttpResponseMessage, typically will be a derived, initialized JSON object.</typeparam>
        /// <param name="task">Request task</param>
        /// <param name="streamHandler">Pull callback to read the HTTP response content stream.</param>
        /// <param name="cancellation">User cancellation</param>
        public static Task<T> ProcessStreamAsync<T>(this Task<IFlurlResponse> task, AsyncFunc<Stream, T> streamHandler, CancellationToken cancellation = default)
            => task
                .UnwrapAsync()
                .ProcessStreamAsync(streamHandler, cancellation);


        /// <summary>
        /// Get the download stream of an <see cref="HttpResponseMessage"/> from a "data" GET request, inside a handler callback.
        /// Once the handler returns, the stream is disposed, all other resources are disposed, as well.
        /// </summary>
        /// <param name="task">Request task</param>
        /// <param name="streamHandler">Pull callback to read the HTTP response content stream and it's metadata.</param>
        /// <param name="cancellation">User cancellation</param>
        public static Task ProcessStreamAsync(this Task<IFlurlResponse> task, AsyncAction<Stream, HttpResponseMessage> streamHandler, CancellationToken cancellation = default) =>
            task
                .UnwrapAsync()
                .ProcessStreamAsync(streamHandler, cancellation);


        /// <summary>
        /// Get the download stream of an <see cref="HttpResponseMessage"/> from a "data" GET request, inside a handler callback.
        /// Once the handler returns, the stream is disposed, all other resources are disposed, as well.
        /// </summary>
        /// <typeparam name="T">Return type from other HttpResponseMessage, typically will be a derived, initialized JSON object.</typeparam>
        /// <param name="task">Request task</param>
        /// <param name="streamHandler">Pull callback to read the HTTP response content stream and it's metadata.</param>
        /// <param name="cancellation">User cancellation</param>
        public static Task<T> ProcessStreamAsync<T>(this Task<IFlurlResponse> task, AsyncFunc<Stream, HttpResponseMessage, T> streamHandler, CancellationToken cancellation = default)
            => task
                .UnwrapAsync()
                .ProcessStreamAsync(streamHandler, cancellation);


        /// <summary>
        /// Helper that writes an IFlurlResponse content to a static stream, such as a MemoryStream or file.
        /// Note that you should set <see cref="Url.CompletionOption"/> to <see cref="HttpCompletionOption.ResponseHeadersRead"/>, otherwise you allocate memory for the content, first!
        /// </summary>
        /// <param name="task">Request task</param>
        /// <param name="targetStream">Seekable target stream</param>
        /// <param name="cancellation">User cancellation</param>
        /// <returns>Task</returns>
        public static Task WriteStreamToAsync(this Task<IFlurlResponse> task, Stream targetStream, CancellationToken cancellation = default)
            => task
                .UnwrapAsync()
                .WriteStreamToAsync(targetStream, cancellation);


        /// <summary>
        /// Helper that reads the Response stream and returns it as <see cref="MemoryStream"/>.
        /// WARNING: Try to avoid this for large requests, because it allocates(!) and extends the byte[] memory pool!
        /// Note that you should set <see cref="Url.CompletionOption"/> to <see cref="HttpCompletionOption.ResponseHeadersRead"/>, otherwise you allocate memory for the content, first!
        /// </summary>
        public static Task<MemoryStream> LoadIntoMemoryStreamAsync(this Task<IFlurlResponse> task, CancellationToken cancellation = default)
            => task
                .UnwrapAsync()
                .LoadIntoMemoryStreamAsync(cancellation);


        private static void LogWarningToConsole(string msg, Exception ex) => Console.WriteLine("[{0}] {1}", ex?.GetType().Name ?? "(null)", msg);
    }
}
