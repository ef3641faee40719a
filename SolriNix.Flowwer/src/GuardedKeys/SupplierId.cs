/*
 * Gives supplier ids a distinct key type backed by an int, converting implicitly to and from int
 * and int? so arithmetic and storage code can use the number directly. String input parses via
 * GuardedInt32Converter, and ToString prints the bare number.
 */
using SolriNix.Flowwer.GuardedKeys.TypeConverters;
using System.ComponentModel;
using System.Diagnostics;
using System.Numerics;

namespace SolriNix.Flowwer.GuardedKeys;

[TypeConverter(typeof(GuardedInt32Converter<SupplierId>))]
[DebuggerDisplay("{Value,nq}")]
public readonly record struct
    SupplierId(int Value)
    : IGuardedKey<SupplierId, int>
{
    /// <summary>
    /// Unwraps through the implicit int operator, so SupplierId(9) transforms to 9.
    /// </summary>
    public static Func<SupplierId, int> Transform { get; } = (id) => id;

    public static implicit operator int(SupplierId supplierId) => supplierId.Value;

    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(supplierId))]
    public static implicit operator int?(SupplierId? supplierId) => supplierId?.Value;

    public static implicit operator SupplierId(int supplierId) => new(supplierId);

    /// <summary>
    /// Null stays null, not SupplierId(0).
    /// </summary>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(supplierId))]
    public static implicit operator SupplierId?(int? supplierId) => supplierId.HasValue ? new SupplierId(supplierId.Value) : null;

    public override string ToString() => Value.ToString();
}
