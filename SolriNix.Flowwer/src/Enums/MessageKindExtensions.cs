namespace SolriNix.Flowwer.Enums;

public static class MessageKindExtensions
{
    /// <summary>
    ///     Is not persisted, because it's implicitly checked via the response.
    /// </summary>
    public static int ExpectedRetries(this MessageKind kind)
    {
        return ExpectedRetries(kind.IsInbound());
    }


    /// <summary>
    /// Inbound mail expects 1 attempt and everything outgoing expects 10. Alert groups retry on
    /// each address separately, so they can exceed 10.
    /// </summary>
    public static int ExpectedRetries(bool messageIsInbound)
    {
        // I know there will be problems for messages going out through an alert-group,
        // where multiple addresses are defined and multiple (e.g. 10) retries happen,
        // since each retry is attempted on every leg of the alert group individually...
        return messageIsInbound ? 1 : 10;
    }


    /// <summary>
    /// Only SmtpMailIn counts as inbound; every other kind is treated as outgoing.
    /// </summary>
    public static bool IsInbound(this MessageKind kind) => kind == MessageKind.SmtpMailIn;


    /// <summary>
    /// Only these three outgoing kinds are flagged as confidential; everything else is not.
    /// </summary>
    public static bool ContainsConfidentialData(this MessageKind kind)
        => kind is MessageKind.SmtpOutTenantInstallationDone or MessageKind.SmtpOutUserApproval or MessageKind.SmtpOutPasswordResetRequest;
}
