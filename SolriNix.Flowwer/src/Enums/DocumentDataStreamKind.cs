namespace SolriNix.Flowwer.Enums;

/// <summary>
/// The negative value marks the source of a generated PDF, not an attachment. Keep the numbers
/// stable when adding members.
/// </summary>
public enum DocumentDataStreamKind
{ 
    /// <summary>
    ///  PDF or Envelope-JSON
    /// </summary>
    Primary = 0,
    /// <summary>
    /// Src of current Pdf
    /// </summary>
    SourceOfGeneratedPdf = -1, 
    /// <summary>
    /// One Of Either PDF or Envelope-JSON --> all other Primary-likes must not participate in PdfMerge
    /// can be odered in comboFile via props: OrderInPdfMerge
    /// 
    /// </summary>
    AttachmentForPdfMerge = 1,
    /// <summary>
    /// any JSON or else, that doesn't participate in PdfMerge
    /// </summary>
    JustAttachment = 2,
    /// <summary>
    ///  internal attachment for e.g. Serial number identification or specialized return or extracted information
    /// </summary>
    InternalAttachment = 3,
    /// <summary>
    /// the current version of an attachment added by a user
    /// </summary>
    CurrentAttachment = 4,
    /// <summary>
    /// the original version of an attachment added by a user
    /// </summary>
    OriginalAttachment = 5,
}
