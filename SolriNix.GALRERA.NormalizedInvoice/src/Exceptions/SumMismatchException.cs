using System.Runtime.Serialization;

namespace SolriNix.GALRERA.NormalizedInvoice.Exceptions;

#nullable enable
[Serializable]
public class SumMismatchException : Exception {
    /// <summary>
    /// Only this constructor fills Details. sum1 becomes realCalculatedSum and sum2 becomes
    /// expectedSum, so pass the calculated sum first.
    /// </summary>
    public SumMismatchException(decimal sum1, decimal sum2) : this($"Sum mismatch: {sum1} <> {sum2} !") {
        this.Details = (sum1, sum2);
    }

    public SumMismatchException(string? message) : base(message) { }

    public SumMismatchException(string? message, Exception? inner) : base(message, inner) { }

    protected SumMismatchException(SerializationInfo info, StreamingContext context) : base(info, context) { }

    /// <summary>
    /// Null whenever a message-only constructor was used.
    /// </summary>
    public (decimal realCalculatedSum, decimal expectedSum)? Details { get; }
}
#nullable restore
