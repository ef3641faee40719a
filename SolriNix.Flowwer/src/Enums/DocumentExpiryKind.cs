namespace SolriNix.Flowwer.Enums;

/// <summary>
/// Only Active counts towards the license. The other states keep the record but lose primary
/// content to different degrees.
/// </summary>
public enum DocumentExpiryKind
{ 
    /// <summary>
    /// Document is counting towards license
    /// </summary>
    Active = 0,
    /// <summary>
    /// Document is persisted withoit primary attachment (recoverable pdfs are lost)
    /// </summary>
    Expired = 1,
    /// <summary>
    ///  Document with attachments and logs but without primary attachment, pdf and codemode
    /// </summary>
    Pruned = 2,
    /// <summary>
    ///  primary download is degraded to an attachment
    /// </summary>
    DegradedToAttachment = 3,
}
