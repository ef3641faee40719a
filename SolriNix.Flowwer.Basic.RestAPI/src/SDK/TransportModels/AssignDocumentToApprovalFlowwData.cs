namespace SolriNix.Flowwer.SDK.TransportModels;

/// <summary>
/// Json body transfer for assigning a document to an approval flow.
/// </summary>
public class AssignDocumentToApprovalFlowwData
{
    /// <summary>
    /// Has no initializer, so it is null when the JSON body omits it.
    /// </summary>
    public IReadOnlyCollection<Guid> Stage1NomineeGuids { get; set; }
}
