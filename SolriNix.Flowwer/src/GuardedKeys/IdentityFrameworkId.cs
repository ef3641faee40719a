/*
 * Wraps an int id in its own key struct so it can't be swapped silently with the other int-backed
 * keys. Implicit operators convert it to and from int and int?. GuardedInt32Converter turns
 * numeric strings into it. Equality and hashing follow the wrapped value.
 */
using SolriNix.Flowwer.GuardedKeys.TypeConverters;
using System.ComponentModel;
using System.Diagnostics;
using System.Numerics;

namespace SolriNix.Flowwer.GuardedKeys;

[TypeConverter(typeof(GuardedInt32Converter<IdentityFrameworkId>))]
[DebuggerDisplay("{Value,nq}")]
public readonly record struct
    IdentityFrameworkId(int Value)
    : IGuardedKey<IdentityFrameworkId, int>
{
    public static Func<IdentityFrameworkId, int> Transform { get; } = (id) => id;

    /// <summary>
    /// Lets an IdentityFrameworkId be used anywhere an int is expected, returning Value unchanged.
    /// </summary>
    public static implicit operator int(IdentityFrameworkId identityFrameworkId) => identityFrameworkId.Value;

    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(identityFrameworkId))]
    public static implicit operator int?(IdentityFrameworkId? identityFrameworkId) => identityFrameworkId?.Value;

    public static implicit operator IdentityFrameworkId(int identityFrameworkId) => new(identityFrameworkId);

    /// <summary>
    /// A null int? stays a null IdentityFrameworkId? rather than becoming id 0; a value such as 12
    /// wraps as IdentityFrameworkId(12).
    /// </summary>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(identityFrameworkId))]
    public static implicit operator IdentityFrameworkId?(int? identityFrameworkId) => identityFrameworkId.HasValue ? new IdentityFrameworkId(identityFrameworkId.Value) : null;

    public override string ToString() => Value.ToString();
}
