/*
 * An exception type with no members of its own. The public constructors pass an optional message
 * and inner exception to Exception, and the protected one rebuilds it from SerializationInfo
 * during deserialization.
 */
using System.Runtime.Serialization;

namespace SolriNix.GALRERA.NormalizedInvoice;

[Serializable]
public class UnsupportedByNormalizedInvoiceException : Exception {
    public UnsupportedByNormalizedInvoiceException() { }

    public UnsupportedByNormalizedInvoiceException(string? message) : base(message) { }

    public UnsupportedByNormalizedInvoiceException(string? message, Exception? inner) : base(message, inner) { }

    protected UnsupportedByNormalizedInvoiceException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
