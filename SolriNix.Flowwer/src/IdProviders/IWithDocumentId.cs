/*
 * Lets any implementer expose its DocumentId through one shared read-only property.
 */
using SolriNix.Flowwer.GuardedKeys;

namespace SolriNix.Flowwer.IdProviders;

public interface IWithDocumentId
{
    public DocumentId DocumentId { get; }
}
