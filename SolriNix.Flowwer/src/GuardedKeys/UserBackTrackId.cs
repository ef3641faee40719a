/*
 * Wraps a UserBackTrackId around an int with the same shape as the other int keys: implicit
 * conversions for plain and nullable values, string parsing through GuardedInt32Converter, and
 * ordering by Value through IGuardedKey. The number is what the debugger and ToString show.
 */
using SolriNix.Flowwer.GuardedKeys.TypeConverters;
using System.ComponentModel;
using System.Diagnostics;
using System.Numerics;

namespace SolriNix.Flowwer.GuardedKeys;

[TypeConverter(typeof(GuardedInt32Converter<UserBackTrackId>))]
[DebuggerDisplay("{Value,nq}")]
public readonly record struct
    UserBackTrackId(int Value)
    : IGuardedKey<UserBackTrackId, int>
{
    public static Func<UserBackTrackId, int> Transform { get; } = (id) => id;

    public static implicit operator int(UserBackTrackId userBackTrackId) => userBackTrackId.Value;

    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(userBackTrackId))]
    public static implicit operator int?(UserBackTrackId? userBackTrackId) => userBackTrackId?.Value;

    public static implicit operator UserBackTrackId(int userBackTrackId) => new(userBackTrackId);

    /// <summary>
    /// Null maps to a null UserBackTrackId? instead of UserBackTrackId(0); any other int? wraps its
    /// value.
    /// </summary>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(userBackTrackId))]
    public static implicit operator UserBackTrackId?(int? userBackTrackId) => userBackTrackId.HasValue ? new UserBackTrackId(userBackTrackId.Value) : null;

    public override string ToString() => Value.ToString();
}
