/*
 * Wraps a 64-bit document key, unlike the int-backed keys, and uses GuardedInt64Converter so
 * strings parse with long.Parse. Implicit operators move between DocumentId and long, and between
 * their nullable forms, so values pass to and from long-typed code without casts.
 */
using SolriNix.Flowwer.GuardedKeys.TypeConverters;
using System.ComponentModel;
using System.Diagnostics;
using System.Numerics;

namespace SolriNix.Flowwer.GuardedKeys;

[TypeConverter(typeof(GuardedInt64Converter<DocumentId>))]
[DebuggerDisplay("{Value,nq}")]
public readonly record struct
    DocumentId(long Value)
    : IGuardedKey<DocumentId, long>
{
    /// <summary>
    /// Goes through the implicit long operator; for example DocumentId(42) transforms to 42L.
    /// </summary>
    public static Func<DocumentId, long> Transform { get; } = (id) => id;

    public static implicit operator long(DocumentId documentId) => documentId.Value;

    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(documentId))]
    public static implicit operator long?(DocumentId? documentId) => documentId?.Value;

    public static implicit operator DocumentId(long documentId) => new(documentId);

    /// <summary>
    /// A null long? yields null, not DocumentId(0).
    /// </summary>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(documentId))]
    public static implicit operator DocumentId?(long? documentId) => documentId.HasValue ? new DocumentId(documentId.Value) : null;

    public override string ToString() => Value.ToString();
}
