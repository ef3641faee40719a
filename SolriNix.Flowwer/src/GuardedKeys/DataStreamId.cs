/*
 * Gives data stream ids their own key type over an int. Implicit conversions run both ways for
 * plain and nullable values, and strings parse through GuardedInt32Converter. Equality, hashing
 * and ToString all come from the single wrapped int.
 */
using SolriNix.Flowwer.GuardedKeys.TypeConverters;
using System.ComponentModel;
using System.Diagnostics;
using System.Numerics;

namespace SolriNix.Flowwer.GuardedKeys;

[TypeConverter(typeof(GuardedInt32Converter<DataStreamId>))]
[DebuggerDisplay("{Value,nq}")]
public readonly record struct
    DataStreamId(int Value)
    : IGuardedKey<DataStreamId, int>
{
    public static Func<DataStreamId, int> Transform { get; } = (id) => id;

    public static implicit operator int(DataStreamId dataStreamId) => dataStreamId.Value;

    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(dataStreamId))]
    public static implicit operator int?(DataStreamId? dataStreamId) => dataStreamId?.Value;

    public static implicit operator DataStreamId(int dataStreamId) => new(dataStreamId);

    /// <summary>
    /// A null int? maps to a null DataStreamId? instead of DataStreamId(0), and a non-null int?
    /// wraps its value.
    /// </summary>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(dataStreamId))]
    public static implicit operator DataStreamId?(int? dataStreamId) => dataStreamId.HasValue ? new DataStreamId(dataStreamId.Value) : null;

    public override string ToString() => Value.ToString();
}
