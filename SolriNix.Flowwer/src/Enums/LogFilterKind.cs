/*
 * Log filters with explicit values; UserInputs is zero and thus the default.
 */
namespace SolriNix.Flowwer.Enums;

public enum LogFilterKind
{
    UserInputs = 0,
    All = 1,
    SystemInfos = 2
}
