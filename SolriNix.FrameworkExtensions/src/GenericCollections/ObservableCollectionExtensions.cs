using System.Collections.ObjectModel;

namespace SolriNix.FrameworkExtensions.GenericCollections;

public static class ObservableCollectionExtensions
{
    /// <summary>
    /// Inserts the given item to the proper location in the given ObserableCollection, so the collection stays sorted
    /// at any time.
    /// 
    /// Complexity is O(n)
    /// 
    /// Attention: This method assumes, that the existing collection is already sorted and will not sort 
    /// the collection if this is not the case.
    /// </summary>
    public static int InsertSorted<TSource, TSortby>(
      this ObservableCollection<TSource> coll,
      TSource item,
      Func<TSource, TSortby> keySelector,
      IComparer<TSortby>? comparer = null)
    {
        comparer ??= Comparer<TSortby>.Default;

        var keyNew = keySelector(item);
        // Linear scan. keySelector runs again on every existing item for each insert.
        for (int i = 0; i < coll.Count; i++)
        {
            var key = keySelector(coll[i]);
            var comparerResult = comparer.Compare(key, keyNew);
            // The test is strictly greater, so an item with an equal key goes after its existing
            // equals and ties keep insertion order. Example: keys [1,2,2,3], inserting 2 lands at
            // index 3.
            if (comparerResult > 0)
            {
                // if compareResult > 0 the item at i position is bigger than the item to insert,
                // so the item insert position is i
                coll.Insert(i, item);
                return i;
            }
        }
        // if the item is not inserted at a position here, there seems to be no item in the list that is bigger than 
        // this one. Add the item at the end of the collection then.
        coll.Add(item);
        // For an empty collection this returns 0.
        return coll.Count - 1;
    }

    /// <summary>
    /// Mirror of InsertSorted for a collection already sorted descending, but it returns no index.
    /// </summary>
    public static void InsertSortedDescending<TSource, TSortby>(
      this ObservableCollection<TSource> coll,
      TSource item,
      Func<TSource, TSortby> keySelector,
      IComparer<TSortby>? comparer = null)
    {
        comparer ??= Comparer<TSortby>.Default;

        var keyNew = keySelector(item);
        bool inserted = false;
        for (int i = 0; i < coll.Count; i++)
        {
            var key = keySelector(coll[i]);
            var comparerResult = comparer.Compare(key, keyNew);
            // Only a strictly smaller key stops the scan, so ties go after existing equals.
            // Example: keys [5,3,3,1], inserting 3 lands at index 3.
            if (comparerResult < 0)
            {
                // if compareResult < 0 the item at i position is smaller than the item to insert,
                // so the item insert position is i
                coll.Insert(i, item);
                inserted = true;
                break;
            }
        }
        if (!inserted)
        {
            coll.Add(item);
        }
    }
}
