/*
 * Log entry types with explicit numbers grouped by tens, plus larger blocks at 500, 9990, 10000
 * and 20000 for jobs, analytics, devops and data extraction. Related entries share one block, for
 * example 240 to 242 for user updates and 290 to 294 for two-factor changes. No member is zero, so
 * a default value matches no named type. Members marked Obsolete without error true still compile,
 * with only a warning.
 */
namespace SolriNix.Flowwer.Enums;

public enum ToolLogType
{
    //master-data
    EntityCreated = 1,

    //UserActivity
    UserComment = 5,

    /// <summary>
    /// Values skip from 5 to 10 and on to 20, so the numbering is not contiguous and new types can
    /// be placed inside the gaps.
    /// </summary>
    CompanyUpdate = 10,
    
    FlowUpdate = 20,
    FlowwDeleted = 21,

    //EnvelopingBot
    DocumentUpdate = 30,

    [Obsolete("nur noch interpretieren - letztes Vorkommen=write 2021-02-26")]
    // ReSharper disable once IdentifierTypo
    DocumentFinancialAccountingCommentUpdate = 31,
    
    [Obsolete("nur noch interpretieren - letztes Vorkommen=write 2021-12-08")]
    DocumentPaymentManagementUpdate = 32,

    DocumentToFlowAssignment = 40,
    DocumentToCompanyAssignment = 41,

    ApprovalFlowStarted = 50,
    ApprovalFlowStartSkipped = 51,

    DocumentApproval = 60,
    DocumentStageIncreased = 70,
    DocumentTransmitted = 80,
    DocumentTransmissionStatus = 81,
    
    DocumentManuallySetToProcessed = 82,
    DocumentDownloadedByCLI = 83,

    DocumentRejected = 90,
    DocumentDeletedAfterRejection = 100,
    DocumentReactivatedAfterRejection = 110,
    
    [Obsolete("nur noch interpretieren - letztes Vorkommen=write 2020-05-28")]
    RemovedAllApprovals = 120,
    /// <summary>
    /// Stays at 121 beside the obsolete 120 as a separate type, so the older value does not get
    /// reused.
    /// </summary>
    RemovedApprovalsToPreviousStage = 121,
    
    [Obsolete("nur noch interpretieren - letztes Vorkommen=write 2020-08-18 (seitdem MessageKind.SmtpMailIn=5000)")]
    MailToFlowwer = 130,
    UpdatedExpiry = 140,
    AttachmentAdded = 150,
    AttachmentDeleted = 160,
    DocumentResetToApproved = 170,
    DocumentStageDowngrade = 180,
    NominationEdit = 190,
    SepaCreditTransfer = 200,
    AutomationBot = 210,
    DisabledUploadsWithoutCompanyAssignment = 220,

    SupplierUpdated = 230,
    SupplierRemoved = 231,

    #region user / settings /account

    UserUpdated = 240,
    UserPasswordChanged = 241,
    UserConfirmedEmail = 242,
        
    SettingsBlockUpdated = 250,
    SiteSettingsUpdated = 251,
    /// <summary>
    /// Removal takes 259, the end of the 250 block, leaving 252 to 258 unused.
    /// </summary>
    SettingsBlockRemoved = 259,

    UserDeleted = 260,

    /// <summary>
    /// The 270 block holds logout at 270 and one value per login method from 271 to 274.
    /// </summary>
    UserLoggedOut = 270,
    UserLoggedInSimple = 271,
    UserLoggedInMultiFactor = 272,
    UserLoggedInExternal = 273,
    UserLoggedInTwoFactorRecoveryCode = 274,

    ExternalLoginAddedToUser = 280,
    ExternalLoginRemovedFromUser = 281,

    TwoFactorEnabled = 290,
    TwoFactorDisabled = 291,
    TwoFactorKeyReset = 292,
    TwoFactorRecoveryCodesRemoved = 293,
    TwoFactorRecoveryCodesRebuilt = 294,

    #endregion

    DocumentLinkEstablished = 300,
    /// <summary>
    /// Removal sits at 309, the end of the 300 block, in the same way as SettingsBlockRemoved.
    /// </summary>
    DocumentLinkRemoved = 309,

    #region background things like jobs (especially document magic) 

    TriggeredJob = 500,

    #endregion

    #region to store data for e.g. analytics

    DocumentPruned = 9990,

    #endregion

    #region dev and devops

    FeatureToggled = 10000,
    FeatureResynced = 10001,

    CompanyDeleted = 10020,
    
    #endregion

    #region Data Extraction

    DataExtractionCallback = 20000,
    DataExtractionProblem = 20001,

    #endregion
}
