/*
 * Wraps an int company key in its own struct, so a CompanyId can't be passed where a different key
 * type is expected without first becoming an int. Implicit operators convert to and from int, and
 * between the nullable forms. GuardedInt32Converter parses strings into it.
 */
using SolriNix.Flowwer.GuardedKeys.TypeConverters;
using System.ComponentModel;
using System.Diagnostics;
using System.Numerics;

namespace SolriNix.Flowwer.GuardedKeys;

[TypeConverter(typeof(GuardedInt32Converter<CompanyId>))]
[DebuggerDisplay("{Value,nq}")]
public readonly record struct
    CompanyId(int Value)
    : IGuardedKey<CompanyId, int>
{
    /// <summary>
    /// Unwraps through the implicit int operator, so it always returns Value, for example
    /// CompanyId(5) gives 5.
    /// </summary>
    public static Func<CompanyId, int> Transform { get; } = (id) => id;

    public static implicit operator int(CompanyId companyId) => companyId.Value;

    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(companyId))]
    public static implicit operator int?(CompanyId? companyId) => companyId?.Value;

    public static implicit operator CompanyId(int companyId) => new(companyId);

    /// <summary>
    /// A null int? stays null rather than becoming id 0.
    /// </summary>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(companyId))]
    public static implicit operator CompanyId?(int? companyId) => companyId.HasValue ? new CompanyId(companyId.Value) : null;

    public override string ToString() => Value.ToString();
}
