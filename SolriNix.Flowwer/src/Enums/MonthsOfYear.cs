/*
 * Months numbered 1 to 12 like DateTime.Month, so casts line up and a default zero value names no
 * month.
 */
namespace SolriNix.Flowwer.Enums;

public enum MonthsOfYear
{
    January   = 1,
    February  = 2,
    March     = 3,
    April     = 4,
    May       = 5,
    June      = 6,
    July      = 7,
    August    = 8,
    September = 9,
    October   = 10,
    November  = 11,
    December  = 12,
};
