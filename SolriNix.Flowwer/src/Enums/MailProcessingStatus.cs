/*
 * Values are implicit from 0, so DraftWaitingForBody is the default status.
 */
namespace SolriNix.Flowwer.Enums;

public enum MailProcessingStatus
{
    DraftWaitingForBody,
    Pending,
    Busy,
    Succeeded,
    Failed,
}
