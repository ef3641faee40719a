using System;
using SolriNix.FrameworkExtensions;

namespace SolriNix.GALRERA.NormalizedInvoice;

/// <summary>
///   A short notation for ids with an optional name.
/// </summary>
public record IdWithOptionalName(string Id, string Name = null)
{
  /// <summary>
  /// Returns null when the id is null, empty or whitespace; otherwise trims the id, and a name that
  /// trims to empty becomes null.
  /// </summary>
  public static IdWithOptionalName TryCreate(string id, string name = null)
  {
    if (string.IsNullOrWhiteSpace(id) == false) {
      return new IdWithOptionalName(id.Trim(), name?.Trim().NullIfEmpty());
    }

    return null;
  }
}
