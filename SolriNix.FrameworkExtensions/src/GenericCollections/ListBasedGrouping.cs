/*
 * An IGrouping over a list. The IEnumerable constructor copies items into a new list, while the
 * primary one wraps the given list read-only, so later changes to it show in Items and Count. A
 * null list throws.
 */
using System.Collections;
using System.Collections.ObjectModel;

namespace SolriNix.FrameworkExtensions.GenericCollections;

public class ListBasedGrouping<TKey, TElement>(TKey key, IList<TElement> list) : IGrouping<TKey, TElement>
{
    public ListBasedGrouping(TKey key, IEnumerable<TElement> items)
      : this(key, items.ToList())
    {
    }

    public TKey Key { get; } = key;
    public int Count => Items.Count;
    public ReadOnlyCollection<TElement> Items { get; } = new ReadOnlyCollection<TElement>(list ?? throw new ArgumentNullException(nameof(list)));
    public IEnumerator<TElement> GetEnumerator() => Items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
