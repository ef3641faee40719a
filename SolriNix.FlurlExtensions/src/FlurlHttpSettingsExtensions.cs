namespace SolriNix.FlurlExtensions
{
    using System.Text.Json;

    using Flurl.Http.Configuration;

    /// <summary>
    /// Provides <see cref="FlurlHttpSettings"/> extensions
    /// </summary>
    public static class FlurlHttpSettingsExtensions
    {
        /// <summary>
        /// Defined <see cref="SystemTextJsonSerializer"/> for <see cref="FlurlHttpSettings.JsonSerializer"/>
        /// </summary>
        /// <typeparam name="T">Any <see cref="FlurlHttpSettings"/></typeparam>
        /// <param name="httpSettings">The <see cref="FlurlHttpSettings"/></param>
        /// <param name="options"><see cref="JsonSerializerOptions"/></param>
        /// <returns>The <paramref name="httpSettings"/>.</returns>
        public static T WithTextJsonSerializer<T>(this T httpSettings, JsonSerializerOptions? options = null)
            where T : FlurlHttpSettings
        {
            // Null options leave System.Text.Json on its default settings. Any serializer set
            // earlier on these settings is replaced.
            httpSettings.JsonSerializer = new SystemTextJsonSerializer(options);
            // Returning the same instance as T lets calls chain on derived settings types without
            // a cast.
            return httpSettings;
        }
    }
}
