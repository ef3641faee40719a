/*
 * An exception type with no members of its own. The public constructors pass an optional message
 * and inner exception to Exception, and the protected one rebuilds it from SerializationInfo.
 */
using System.Runtime.Serialization;

namespace SolriNix.GALRERA.NormalizedInvoice.Exceptions;

[Serializable]
public class MissingSplitGroupException : Exception {
    public MissingSplitGroupException() { }

    public MissingSplitGroupException(string? message) : base(message) { }

    public MissingSplitGroupException(string? message, Exception? inner) : base(message, inner) { }

    protected MissingSplitGroupException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
