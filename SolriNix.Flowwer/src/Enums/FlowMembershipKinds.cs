/*
 * Flags stored in an int; Invalid is zero, so a default value holds no membership kind.
 */
namespace SolriNix.Flowwer.Enums;

[Flags]
public enum FlowMembershipKinds: int
{
    Invalid = 0,
    Supervisor = 1,
    ExpectedSigner = 2,
    ToBeNominatedSigner = 4,
}
