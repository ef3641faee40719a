namespace SolriNix.FrameworkExtensions.GenericCollections;

/// <summary>Conversions of sequences to arrays and lists; the TryCast forms avoid a copy where the sequence already is one.</summary>
public static class CollectionConversionExtensions
{
    /// <summary>Projects each item into a new array.</summary>
    public static TResult[] ToArray<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector)
        => source.Select(selector).ToArray();

    /// <summary>Projects each item into a new list.</summary>
    public static List<TResult> ToList<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector)
        => source.Select(selector).ToList();

    /// <summary>Returns the source itself when it is an array, else a new array of its items.</summary>
    public static T[] TryCastAsArrayOrToArray<T>(this IEnumerable<T> source)
        => source as T[] ?? source.ToArray();

    /// <summary>Returns the source itself when it is a read-only collection, else a new list of its items.</summary>
    public static IReadOnlyCollection<T> TryCastAsReadOnlyCollectionOrToList<T>(this IEnumerable<T> source)
        => source as IReadOnlyCollection<T> ?? source.ToList();
}
