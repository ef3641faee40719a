namespace SolriNix.Flowwer.Enums;

/// <summary>
/// Zero is reserved as invalid so an unset or defaulted value never routes to a real target.
/// </summary>
public enum GoToIdKind
{
    NotAValidEnumName, // do not reorder! (== 0 on purpose, invalid value)

    AssignDocument,
    ApproveDocument,
    ManageRejectedDocument,
    LocateDocument,
    PaymentManagement,
    TransmitApprovedDocument,
}
