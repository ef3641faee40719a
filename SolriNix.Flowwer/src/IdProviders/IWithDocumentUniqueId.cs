/*
 * Extends IWithDocumentId, so implementers expose both DocumentId and a Guid UniqueId.
 */
namespace SolriNix.Flowwer.IdProviders;

public interface IWithDocumentUniqueId : IWithDocumentId
{
    public Guid UniqueId { get; }
}
