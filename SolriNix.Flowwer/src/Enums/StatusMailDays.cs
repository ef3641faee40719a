/*
 * One bit per weekday, so any set of days fits in one value; all seven days together make 127.
 */
namespace SolriNix.Flowwer.Enums;

[Flags]
public enum StatusMailDays
{
    None          = 0,
    Monday        = 1,
    Tuesday       = 2,
    Wednesday     = 4,
    Thursday      = 8,
    Friday        = 16,
    Saturday      = 32,
    Sunday        = 64
}
