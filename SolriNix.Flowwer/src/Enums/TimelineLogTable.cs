/*
 * GenericLogs is explicitly zero; Emails and EmailProcessing follow implicitly as 1 and 2.
 */
namespace SolriNix.Flowwer.Enums;

public enum TimelineLogTable
{
    GenericLogs = 0,
    Emails,
    EmailProcessing,
}
