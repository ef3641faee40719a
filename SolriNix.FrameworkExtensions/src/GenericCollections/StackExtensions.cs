namespace SolriNix.FrameworkExtensions.GenericCollections;

public static class StackExtensions
{
    /// <summary>
    /// reverse a "path" made of parent-child elements (e.g. a directory structure) into a stack starting at root
    /// </summary>
    /// <typeparam name="T">a reference type</typeparam>
    /// <param name="item">the element to start the build at (this is the last child for which we build the path)</param>
    /// <param name="parentRetriever">should return the given item's parent</param>
    public static Stack<T> BuildPath<T>(T item, Func<T, T> parentRetriever) where T : class
    {
        var path = new Stack<T>();

        // Ends only when parentRetriever returns null, so a cyclic parent chain never terminates.
        // A null item gives an empty stack.
        while (item != null)
        {
            // The starting item ends up at the bottom and the root on top, so Pop returns the root
            // first.
            path.Push(item);
            item = parentRetriever(item);
        }

        return path;
    }
}
