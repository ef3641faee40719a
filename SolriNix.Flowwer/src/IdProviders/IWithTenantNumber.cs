/*
 * Exposes a read-only string NumberName on any implementer; nothing here constrains its content.
 */
namespace SolriNix.Flowwer.IdProviders;

public interface IWithTenantNumber
{
    public string NumberName { get; }
}
