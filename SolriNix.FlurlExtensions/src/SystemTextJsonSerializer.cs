namespace SolriNix.FlurlExtensions
{
    using System.IO;
    using System.Text.Json;

    using Flurl.Http.Configuration;

    /// <summary>
    /// A <see cref="ISerializer" /> that uses <see cref="System.Text.Json"/>.
    /// </summary>
    public class SystemTextJsonSerializer : ISerializer
    {
        private readonly JsonSerializerOptions? options;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="options"><see cref="JsonSerializerOptions"/></param>
        public SystemTextJsonSerializer(JsonSerializerOptions? options = default)
        {
            this.options = options;
        }


        /// <inheritdoc />
        public string Serialize(object obj) => JsonSerializer.Serialize(obj, this.options);


        /// <inheritdoc />
        public T Deserialize<T>(string s) => JsonSerializer.Deserialize<T>(s, this.options)!;


        /// <inheritdoc />
        public T Deserialize<T>(Stream stream)
        {
            // Disposing the reader also disposes the passed stream, so the stream cannot be reused
            // afterwards.
            using var reader = new StreamReader(stream);
            // The whole body is read into one string before parsing, so memory use grows with the
            // response size.
            return Deserialize<T>(reader.ReadToEnd());
        }
    }
}
