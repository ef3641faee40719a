using System.Xml.Linq;

namespace SolriNix.FrameworkExtensions.Xml; 

/// <summary>
/// Provides extensions for the <see cref="XElement"/> class.
/// </summary>

public static class XElementExtensions
{
    /// <summary>
    /// This function returns either an <c>null</c> if <see cref="XElement.IsEmpty"/> or the original value, which otherwise cannot 
    /// be compared to <c>null</c> if said property is true.
    /// </summary>
    /// <param name="e">The element</param>
    /// <returns></returns>
    public static XElement? NullIfEmpty(this XElement e) => e?.IsEmpty == false ? e : null;
}
