/*
 * Export targets with explicit numbers grouped by tens, so each target keeps its value regardless
 * of member order; ManualDownload is the default zero value.
 */
namespace SolriNix.Flowwer.Enums;

public enum ExportTargetType
{
    ManualDownload = 0,
    DevelopmentTest = 9,
    DatevBasic = 10,
    DatevXml = 11,
    DatevCsv = 12,
    AddisonXml = 20,
    AddisonBasic = 21,
    Email = 30,
    OpenHandwerk = 40,
    BuchhaltungsButler = 50,
    SevDesk = 60,
    LexOffice = 70,
    AgendaXml = 80,
    Wiking = 90,
    /// <summary>
    /// All five reserved names share Int32.MaxValue, and Obsolete with error true makes any use of
    /// them a compile error.
    /// </summary>
    [Obsolete("reserved", true)] Reserved1 = Int32.MaxValue,
    [Obsolete("reserved", true)] Reserved2 = Int32.MaxValue,
    [Obsolete("reserved", true)] Reserved3 = Int32.MaxValue,
    [Obsolete("reserved", true)] Reserved4 = Int32.MaxValue,
    [Obsolete("reserved", true)] Reserved = Int32.MaxValue,
}
