/*
 * Builds tenant URLs and document permalinks. A permalink carries either the document's Guid text
 * or a 22-character base64url form of its 16 bytes, which DecodeShortGuid turns back into the same
 * Guid.
 */
using SolriNix.Flowwer.IdProviders;
using Flurl;
using Microsoft.IdentityModel.Tokens;

namespace SolriNix.Flowwer.Constants;

public static class FlowwerAppRoutes
{
    public static Url CreateUrl(string tenantFqdn, string? path = null)
    {
        return $"https://{tenantFqdn}".AppendPathSegment(path ?? string.Empty);
    }
    public static class Document
    {
        public const string Segment = "document";

        public static string BuildPermaLink(IWithDocumentUniqueId doc, bool createShortGuid)
        {
            // The cast to object gives both conditional branches one type; the Guid branch then
            // formats as hyphenated hex digits.
            return $"/{Segment}/{(createShortGuid ? CreateShortGuid(doc.UniqueId) : (object)doc.UniqueId)}";
        }

        public static Guid DecodeShortGuid(string shortGuid)
        {
            var bytes = Base64UrlEncoder.DecodeBytes(shortGuid);
            return new Guid(bytes);
        }

        static string CreateShortGuid(Guid documentUniqueId)
        {
            return Base64UrlEncoder.Encode(documentUniqueId.ToByteArray());
        }
    }
}
