/*
 * Keeps email ids apart from other int keys by type while letting them convert implicitly to and
 * from int and int?. Ordering comes from IGuardedKey through Value, and DebuggerDisplay shows the
 * bare number without quotes.
 */
using SolriNix.Flowwer.GuardedKeys.TypeConverters;
using System.ComponentModel;
using System.Diagnostics;
using System.Numerics;

namespace SolriNix.Flowwer.GuardedKeys;

[TypeConverter(typeof(GuardedInt32Converter<EmailId>))]
[DebuggerDisplay("{Value,nq}")]
public readonly record struct
    EmailId(int Value)
    : IGuardedKey<EmailId, int>
{
    public static Func<EmailId, int> Transform { get; } = (id) => id;

    public static implicit operator int(EmailId emailId) => emailId.Value;

    /// <summary>
    /// A null EmailId? becomes a null int?, and the attribute tells nullable analysis that a
    /// non-null input gives a non-null result.
    /// </summary>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(emailId))]
    public static implicit operator int?(EmailId? emailId) => emailId?.Value;

    public static implicit operator EmailId(int emailId) => new(emailId);

    /// <summary>
    /// Null in gives null out, not id 0.
    /// </summary>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(emailId))]
    public static implicit operator EmailId?(int? emailId) => emailId.HasValue ? new EmailId(emailId.Value) : null;

    public override string ToString() => Value.ToString();
}
