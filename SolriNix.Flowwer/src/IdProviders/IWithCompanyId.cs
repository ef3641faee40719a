/*
 * Lets any implementer expose its CompanyId through one shared read-only property.
 */
using SolriNix.Flowwer.GuardedKeys;

namespace SolriNix.Flowwer.IdProviders;

public interface IWithCompanyId
{
    public CompanyId CompanyId { get; }
}
