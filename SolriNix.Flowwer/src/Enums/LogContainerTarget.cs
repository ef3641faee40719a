namespace SolriNix.Flowwer.Enums;

// IMPORTANT: use abbreviated (minimal, unique) names! In database, this is stored as a string. 
public enum LogContainerTarget
{
    /// <summary>
    /// Names are stored as strings, so renaming a member breaks lookups of existing log rows, while
    /// reordering does not.
    /// </summary>
    JsonDocument,
    User,
    SiteConfig,
    Company,
    Flow,
    Supplier,
    Document,
}
