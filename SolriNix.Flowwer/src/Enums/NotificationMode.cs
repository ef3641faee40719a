/*
 * Explicit values 0 to 2; Never is the default zero value.
 */
namespace SolriNix.Flowwer.Enums;

public enum NotificationMode
{
    Never = 0,
    ToBeNominatedInPreviousStage = 1,
    Always = 2,
}
