/*
 * Tests whether a StatusMailDays flag set includes a given weekday.
 */
namespace SolriNix.Flowwer.Enums;

public static class StatusMailDaysExtensions
{
    public static bool ContainsDayOfWeek(this StatusMailDays statusMailDays, DayOfWeek dow)
    {
        // Each DayOfWeek maps to its own flag, so Monday|Friday contains Friday but not Sunday. A
        // value outside Sunday to Saturday, such as (DayOfWeek)7, throws
        // ArgumentOutOfRangeException.
        return dow switch
        {
            DayOfWeek.Sunday => statusMailDays.HasFlag(StatusMailDays.Sunday),
            DayOfWeek.Monday => statusMailDays.HasFlag(StatusMailDays.Monday),
            DayOfWeek.Tuesday => statusMailDays.HasFlag(StatusMailDays.Tuesday),
            DayOfWeek.Wednesday => statusMailDays.HasFlag(StatusMailDays.Wednesday),
            DayOfWeek.Thursday => statusMailDays.HasFlag(StatusMailDays.Thursday),
            DayOfWeek.Friday => statusMailDays.HasFlag(StatusMailDays.Friday),
            DayOfWeek.Saturday => statusMailDays.HasFlag(StatusMailDays.Saturday),
            _ => throw new ArgumentOutOfRangeException(nameof(dow), dow, null)
        };
    }
}
