/*
 * Types flow ids as their own struct over an int. A FlowId converts implicitly to and from int. It
 * doesn't convert directly to another key such as CompanyId, since that would take two
 * user-defined conversions in a row.
 */
using SolriNix.Flowwer.GuardedKeys.TypeConverters;
using System.ComponentModel;
using System.Diagnostics;
using System.Numerics;

namespace SolriNix.Flowwer.GuardedKeys;

[TypeConverter(typeof(GuardedInt32Converter<FlowId>))]
[DebuggerDisplay("{Value,nq}")]
public readonly record struct
    FlowId(int Value)
    : IGuardedKey<FlowId, int>
{
    public static Func<FlowId, int> Transform { get; } = (id) => id;

    public static implicit operator int(FlowId flowId) => flowId.Value;

    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(flowId))]
    public static implicit operator int?(FlowId? flowId) => flowId?.Value;

    public static implicit operator FlowId(int flowId) => new(flowId);

    /// <summary>
    /// A missing int? stays missing: the result is a null FlowId?.
    /// </summary>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(flowId))]
    public static implicit operator FlowId?(int? flowId) => flowId.HasValue ? new FlowId(flowId.Value) : null;

    /// <summary>
    /// Prints just the number, for example FlowId(7) gives "7" rather than the record's default
    /// "FlowId { Value = 7 }".
    /// </summary>
    public override string ToString() => Value.ToString();
}
