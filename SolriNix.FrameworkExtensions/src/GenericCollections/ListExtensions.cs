namespace SolriNix.FrameworkExtensions.GenericCollections;

public static class ListExtensions
{
    /// <summary>
    /// Returns an IEnumerable for a IList that returns the list item and the Index for this item.
    /// </summary>
    public static IEnumerable<(T item, int idx)> WithListIndex<T>(this IList<T> list)
    {
        for (int idx = 0; idx < list.Count; idx++)
        {
            yield return (list[idx], idx);
        }
    }
    public static bool CanMoveUp<T>(this IList<T> list, T item)
    {
        return CanMoveUp(list, item, out _);
    }
    public static bool CanMoveDown<T>(this IList<T> list, T item)
    {
        return CanMoveDown(list, item, out _);
    }

    /// <summary>
    /// Swaps in place and returns the same list for chaining.
    /// </summary>
    public static IList<T> SwapPositions<T>(this IList<T> list, int idx1, int idx2)
    {
        (list[idx1], list[idx2]) = (list[idx2], list[idx1]);
        return list;
    }
    public static bool MoveUp<T>(this IList<T> list, T item)
    {
        // item is already at the top or is not member of the list
        if (!CanMoveUp(list, item, out var idx))
            return false;
        var idxNew = idx - 1;
        list.SwapPositions(idx, idxNew);
        return true;
    }
    public static bool MoveDown<T>(this IList<T> list, T item)
    {
        // item is already at the bottom or is not member of the list
        if (!CanMoveDown(list, item, out var idx))
            return false;
        var idxNew = idx + 1;
        list.SwapPositions(idx, idxNew);
        return true;
    }
    /// <summary>
    /// IndexOf finds the first equal item, so with duplicates only the first occurrence moves. A
    /// missing item gives -1 and fails the check.
    /// </summary>
    private static bool CanMoveUp<T>(IList<T> list, T item, out int idx)
    {
        idx = list.IndexOf(item);
        return idx > 0;
    }
    private static bool CanMoveDown<T>(IList<T> list, T item, out int idx)
    {
        idx = list.IndexOf(item);
        // Rejects a missing item (-1) and the last position. An empty list always fails.
        return idx >= 0 && idx < (list.Count - 1);
    }
}
