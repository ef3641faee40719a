namespace SolriNix.Flowwer.Enums;

//IMPORTANT: do not change the numbers!
public enum MessageKind
{
    /// <summary>
    /// Kept only so older stored rows with 11 and 12 can still be read.
    /// </summary>
    [Obsolete("DOT NOT USE for new data")]
    SmtpOutLegacyFeatureNotification = 11,
    [Obsolete("DOT NOT USE for new data")]
    SmtpOutLegacyErrorNotification = 12,

    //tenant related
    SmtpOutTenantInstallationDone = 1000,

    //user related
    SmtpOutUserApproval = 1100,
    /// <summary>
    /// Numbers are grouped by scope in hundreds, so a new mail kind takes a free slot in its own
    /// range.
    /// </summary>
    SmtpOutUserWelcome = 1200,
    SmtpOutPasswordResetRequest = 1300,
    SmtpOutPasswordResetConfirmation = 1310,

    //site related
    SmtpOutCyclicStatus = 1400,

    //company related
    // currently there are none

    //flow related
    // currently there are none

    //documents specific
    SmtpOutExportTargetEmail = 2000,
    //activities specific are none

    SmtpMailIn = 5000,
}
