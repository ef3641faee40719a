/*
 * Classifies tool log types by whether they carry user input, after a one-time check at type
 * initialization that no two ToolLogType names share a value.
 */
using SolriNix.FrameworkExtensions.Diagnostics;

namespace SolriNix.Flowwer.Enums;

public static class ToolLogTypeExtensions
{
    static ToolLogTypeExtensions()
    {
        // GetValues returns one element per declared name, so two names with the same number make
        // the distinct count smaller than Length.
        var values = Enum.GetValues<ToolLogType>();
        var distinctCount = values.Distinct().Count();
        DebuggerTools.Assert(distinctCount == values.Length);
    }

    public static bool IsTypeWithUserInput(this ToolLogType toolLogType)
    {
        // Only the seven types listed below return true; every other value, including undefined
        // ones, returns false.
        return toolLogType switch
        {
            ToolLogType.UserComment => true,
            ToolLogType.DocumentApproval => true,
            ToolLogType.DocumentStageIncreased => true,
            ToolLogType.DocumentRejected => true,
            ToolLogType.DocumentReactivatedAfterRejection => true,
            ToolLogType.DocumentResetToApproved => true,
            ToolLogType.DocumentStageDowngrade => true,
            _ => false
        };
    }
}
