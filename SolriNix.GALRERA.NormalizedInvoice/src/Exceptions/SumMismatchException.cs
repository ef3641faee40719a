/*
 * An exception for a disagreement between a calculated and an expected decimal sum. The two-value
 * constructor formats the message, so 3 and 5 give "Sum mismatch: 3 <> 5 !", and it keeps both
 * numbers in Details.
 */
using System.Runtime.Serialization;

namespace SolriNix.GALRERA.NormalizedInvoice.Exceptions;

#nullable enable
[Serializable]
public class SumMismatchException : Exception {
    /// <summary>
    /// Only this constructor fills Details; pass the calculated sum first.
    /// </summary>
    public SumMismatchException(decimal realCalculatedSum, decimal expectedSum) : this($"Sum mismatch: {realCalculatedSum} <> {expectedSum} !") {
        this.Details = (realCalculatedSum, expectedSum);
    }

    public SumMismatchException(string? message) : base(message) { }

    public SumMismatchException(string? message, Exception? inner) : base(message, inner) { }

    protected SumMismatchException(SerializationInfo info, StreamingContext context) : base(info, context) { }

    /// <summary>
    /// Null after the serialization constructor as well, because that constructor does not restore
    /// it, so check HasValue before reading the tuple.
    /// </summary>
    public (decimal realCalculatedSum, decimal expectedSum)? Details { get; }
}
#nullable restore
