/*
 * Tree node holding a value and its required child nodes.
 */
namespace SolriNix.FrameworkExtensions.GenericCollections;

public class HierarchicalData<T>
{
    public required T Node { get; init; }
    public required IReadOnlyCollection<HierarchicalData<T>> Children { get; init; }
}
