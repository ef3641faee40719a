/*
 * Checks whether an export target is a named enum member other than int.MaxValue, and whether it
 * needs receipt splitting, which only DatevXml and AddisonXml do.
 */
namespace SolriNix.Flowwer.Enums;

public static class ExportTargetTypeExtensions
{
    public static bool IsDefinedValue(this ExportTargetType target)
    {
        return (int)target < int.MaxValue && Enum.IsDefined(target);
    }

    public static bool RequiresReceiptSplitting(this ExportTargetType target)
    {
        return target switch
        {
            ExportTargetType.DatevXml => true,
            ExportTargetType.AddisonXml => true,
            ExportTargetType.AgendaXml => false,
            _ => false
        };
    }
}
