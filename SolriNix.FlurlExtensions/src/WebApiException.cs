namespace SolriNix.FlurlExtensions
{
    using System;
    using System.Net;

    using Flurl.Http;

    /// <summary>
    /// A Server-Error for API-Calls, but parsed from the typical WebAPI error response "ProblemDetails" JSON object <see cref="WebApiProblem"/>.
    /// </summary>
    public sealed class WebApiException : Exception
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="problem">The parsed JSON object containing the result.</param>
        /// <param name="inner">If available, the inner FlurlHttpException that can re-throw the JSON object on access of the <see cref="Exception.StackTrace"/>, the <see cref="HttpStatus"/> and <see cref="Exception.Message"/> getters.</param>
        public WebApiException(WebApiProblem problem, FlurlHttpException inner)
            : base($"SERVER-Error [{problem.Status}]: {problem.Title}\r\n{problem.Detail}", inner)
        {
            // The message is built in the base constructor from Status, Title and Detail. Keeping
            // the parsed object lets callers read those fields without parsing the message.
            // HttpStatus comes from the inner exception's response instead, and is 0 when that
            // response is missing.
            this.Problem = problem;
        }


        /// <summary>
        /// The parsed <see cref="WebApiProblem" /> from the response body.
        /// </summary>
        public WebApiProblem Problem { get; }


        /// <summary>
        /// The <see cref="HttpStatusCode"/> of the original response, if available.
        /// </summary>
        public HttpStatusCode HttpStatus => this.InnerException?.Call?.HttpResponseMessage?.StatusCode ?? default;


        /// <summary>
        /// The inner <see cref="FlurlHttpException"/> exception of the original request, if available.
        /// </summary>
        public new FlurlHttpException? InnerException => (FlurlHttpException?)base.InnerException;


        /// <inheritdoc />
        public override string ToString() => $"[{this.HttpStatus}] {base.ToString()}";
    }
}
