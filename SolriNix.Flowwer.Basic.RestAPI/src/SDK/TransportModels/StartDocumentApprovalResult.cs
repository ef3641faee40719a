/*
 * Outcome of starting a document approval, carrying only a success flag.
 */
namespace SolriNix.Flowwer.SDK.TransportModels
{
    public class StartDocumentApprovalResult
    {
        public bool Success { get; set; }
    }
}
