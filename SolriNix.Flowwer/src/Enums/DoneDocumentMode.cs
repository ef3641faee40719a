/*
 * Three modes numbered 0 to 2 in declared order; Keep is the default zero value.
 */
namespace SolriNix.Flowwer.Enums;

public enum DoneDocumentMode
{
    Keep,
    GoToNext,
    NextAndRemoveDone,
}
