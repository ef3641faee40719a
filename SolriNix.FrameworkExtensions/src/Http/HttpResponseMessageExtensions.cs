namespace SolriNix.FrameworkExtensions.Http;

/// <summary>Reads the content of a pending <see cref="HttpResponseMessage"/> as a stream; the response is disposed afterwards.</summary>
public static class HttpResponseMessageExtensions
{
	/// <summary>Hands the content stream to <paramref name="streamHandler"/> and returns its result.</summary>
	public static Task<T> ProcessStreamAsync<T>(this Task<HttpResponseMessage> task, AsyncFunc<Stream, T> streamHandler, CancellationToken cancellation = default)
		=> task.ProcessStreamAsync((stream, _) => streamHandler(stream), cancellation);

	/// <summary>Hands the content stream and the response to <paramref name="streamHandler"/>.</summary>
	public static Task ProcessStreamAsync(this Task<HttpResponseMessage> task, AsyncAction<Stream, HttpResponseMessage> streamHandler, CancellationToken cancellation = default)
		=> task.ProcessStreamAsync<bool>(async (stream, response) =>
		{
			await streamHandler(stream, response);
			return true;
		}, cancellation);

	/// <summary>Hands the content stream and the response to <paramref name="streamHandler"/> and returns its result.</summary>
	public static async Task<T> ProcessStreamAsync<T>(this Task<HttpResponseMessage> task, AsyncFunc<Stream, HttpResponseMessage, T> streamHandler, CancellationToken cancellation = default)
	{
		using var response = await task.ConfigureAwait(false);
		await using var stream = await response.Content.ReadAsStreamAsync(cancellation).ConfigureAwait(false);
		return await streamHandler(stream, response).ConfigureAwait(false);
	}

	/// <summary>Copies the content to <paramref name="targetStream"/>.</summary>
	public static Task WriteStreamToAsync(this Task<HttpResponseMessage> task, Stream targetStream, CancellationToken cancellation = default)
		=> task.ProcessStreamAsync((stream, _) => stream.CopyToAsync(targetStream, cancellation), cancellation);

	/// <summary>Loads the content into a new <see cref="MemoryStream"/>, positioned at its start.</summary>
	public static Task<MemoryStream> LoadIntoMemoryStreamAsync(this Task<HttpResponseMessage> task, CancellationToken cancellation = default)
		=> task.ProcessStreamAsync(async stream =>
		{
			var memory = new MemoryStream();
			await stream.CopyToAsync(memory, cancellation).ConfigureAwait(false);
			memory.Position = 0;
			return memory;
		}, cancellation);
}
