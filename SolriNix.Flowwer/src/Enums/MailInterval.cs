/*
 * Disabled is zero; the other intervals follow implicitly as 1, 2 and 3.
 */
namespace SolriNix.Flowwer.Enums;

public enum MailInterval
{
    Disabled = 0,
    Workdays,
    AllDays,
    Custom
};
