using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Numerics;
using System.Runtime.Serialization;

namespace SolriNix.FrameworkExtensions.GenericCollections;

public static partial class RangeInfo
{
    /// <summary>
    /// examines 'values' for contiguous ranges and creates and fills up a RangeInfo instance for each of these ranges
    /// </summary>
    /// <param name="source">an (ordered) stream to take the values from</param>
    /// <param name="maxRangeChunkSize">when set to a value greater then zero, the maximum number of continguous values in a range</param>
    public static IEnumerable<RangeInfo<int>> CompressToRanges(this IOrderedEnumerable<int> source, int maxRangeChunkSize = 0)
    {
        // Relies on the caller's ordering and does not sort again. Equal neighbours stay in one
        // range, and any step other than plus one starts a new range.
        return source.CompressPreorderedToRanges<int, int, object>(v => v, null, static (current, next, _) => next == current + 1, maxRangeChunkSize);
    }

    /// <summary>
    /// examines 'values' for contiguous ranges and creates and fills up a RangeInfo instance for each of these ranges
    /// </summary>
    /// <param name="source">an (ordered) stream to take the values from</param>
    /// <param name="maxRangeChunkSize">when set to a value greater then zero, the maximum number of continguous values in a range</param>
    public static IEnumerable<RangeInfo<long>> CompressToRanges(this IOrderedEnumerable<long> source, int maxRangeChunkSize = 0)
    {
        // Same rules as the int overload: no re-sort, duplicates stay in the current range, and a
        // gap of more than one splits it.
        return source.CompressPreorderedToRanges<long, long, object>(v => v, null, static (current, next, _) => next == current + 1, maxRangeChunkSize);
    }

    /// <summary>
    /// examines 'source' for contiguous ranges and creates and fills up a RangeInfo instance for each of these ranges
    /// </summary>
    /// <param name="source">a stream to take the values from</param>
    /// <param name="successorCheck">callback to determine if a value is a successor (successorCheck(current, next) returns 'true') of another value or not</param>
    /// <param name="maxRangeChunkSize">when set to a value greater then zero, the maximum number of continguous values in a range</param>
    public static IEnumerable<RangeInfo<T>> CompressToRanges<T>(this IEnumerable<T> source, DirectSuccessorCheck<T> successorCheck, int maxRangeChunkSize = 0) where T : struct, INumber<T>
    {
        // The identity projection goes to the sorting overload, so 'source' may be unordered. Each
        // range also carries its own values as Items.
        return source.CompressToRanges(static item => item, successorCheck, maxRangeChunkSize);
    }

    /// <summary>
    /// examines 'source' for contiguous ranges and creates and fills up a RangeInfo instance for each of these ranges
    /// </summary>
    /// <param name="source">a stream to take the values from</param>
    /// <param name="valueSelector">projection to determine the scalar value of an item within 'source'</param>
    /// <param name="successorCheck">callback to determine if the projected value of an item is a successor (successorCheck(current, valueSelector(next)) returns 'true') of another value or not</param>
    /// <param name="maxRangeChunkSize">when set to a value greater then zero, the maximum number of continguous values in a range</param>
    public static IEnumerable<RangeInfo<TRange, TItems>> CompressToRanges<TRange, TItems>(this IEnumerable<TItems> source, Expression<Func<TItems, TRange>> valueSelector, DirectSuccessorCheck<TRange> successorCheck, int maxRangeChunkSize = 0) where TRange : struct, INumber<TRange>
    {
        // Passes the items themselves as results, so every range lists the original items that
        // fell into it.
        return source.CompressToRanges(valueSelector, successorCheck, static (TItems item) => item, maxRangeChunkSize);
    }

    /// <summary>
    /// examines 'source' for contiguous ranges (of integer values) and creates and fills up a RangeInfo instance for each of these ranges
    /// </summary>
    /// <param name="source">a stream to take the values from</param>
    /// <param name="valueSelector">projection to determine the scalar value of an item within 'source'</param>
    /// <param name="maxRangeChunkSize">when set to a value greater then zero, the maximum number of continguous values in a range</param>
    public static IEnumerable<RangeInfo<int, TItems>> CompressToRanges<TItems>(this IEnumerable<TItems> source, Expression<Func<TItems, int>> valueSelector, int maxRangeChunkSize = 0)
    {
        // Uses the plain integer successor rule. Sorting happens downstream, so the input order
        // does not matter.
        return source.CompressToRanges(valueSelector, static (int current, int next) => next == current + 1, static (TItems item) => item, maxRangeChunkSize);
    }

    /// <summary>
    /// examines 'source' for contiguous ranges and creates and fills up a RangeInfo instance for each of these ranges
    /// </summary>
    /// <param name="source">a stream to take the values from</param>
    /// <param name="valueSelector">projection to determine the scalar value of an item within 'source'</param>
    /// <param name="successorCheck">callback to determine if the projected value of an item is a successor (successorCheck(current, valueSelector(next)) returns 'true') of another value or not</param>
    /// <param name="resultSelector">optional projection to obtain extra value per item for each range</param>
    /// <param name="maxRangeChunkSize">when set to a value greater then zero, the maximum number of continguous values in a range</param>
    public static IEnumerable<RangeInfo<TRange, TResult>> CompressToRanges<TRange, TItems, TResult>(this IEnumerable<TItems> source, Expression<Func<TItems, TRange>> valueSelector, DirectSuccessorCheck<TRange> successorCheck, Func<TItems, TResult>? resultSelector, int maxRangeChunkSize = 0) where TRange : struct, INumber<TRange>
    {
        // Compiled once here because the successor check needs the projected value of every next
        // item. The expression itself is still used for sorting.
        var valueSelectorCompiled = valueSelector.Compile();
        // Adapts the two-argument check to the three-argument form and ignores the collected
        // group.
        return source.CompressToRanges(valueSelector, resultSelector, (current, next, _) => successorCheck(current, valueSelectorCompiled(next)), maxRangeChunkSize);
    }

    /// <summary>
    /// examines 'source' for contiguous ranges and creates and fills up a RangeInfo instance for each of these ranges
    /// </summary>
    /// <param name="source">a stream to take the values from</param>
    /// <param name="valueSelector">projection to determine the scalar value of an item within 'source'</param>
    /// <param name="resultSelector">optional projection to obtain extra value per item for each range</param>
    /// <param name="successorCheck">callback to determine if the projected value of an item is a successor (successorCheck(current, valueSelector(next)) returns 'true') of another value or not</param>
    /// <param name="maxRangeChunkSize">when set to a value greater then zero, the maximum number of continguous values in a range</param>
    public static IEnumerable<RangeInfo<TRange, TResult>> CompressToRanges<TRange, TItems, TResult>(this IEnumerable<TItems> source, Expression<Func<TItems, TRange>> valueSelector, Func<TItems, TResult>? resultSelector, DirectSuccessorCheck<TRange, TItems, TResult> successorCheck, int maxRangeChunkSize = 0) where TRange : struct, INumber<TRange>
    {
        // OrderBy through AsQueryable runs in memory and is stable, so items with equal values
        // keep their input order inside Items.
        var sorted = source.AsQueryable().OrderBy(valueSelector);
        var valueSelectorCompiled = valueSelector.Compile();
        return sorted.CompressPreorderedToRanges(valueSelectorCompiled, resultSelector, successorCheck, maxRangeChunkSize);
    }

    /// <summary>
    /// examines 'sorted' for contiguous ranges and creates and fills up a RangeInfo instance for each of these ranges
    /// </summary>
    /// <param name="sorted">a stream to take the values from. MUST be sorted by using valueSelector!</param>
    /// <param name="valueSelector">projection to determine the scalar value of an item within 'source'</param>
    /// <param name="resultSelector">optional projection to obtain extra value per item for each range</param>
    /// <param name="successorCheck">callback to determine if the projected value of an item is a successor (successorCheck(current, valueSelector(next)) returns 'true') of another value or not</param>
    /// <param name="maxRangeChunkSize">when set to a value greater then zero, the maximum number of continguous values in a range</param>
    public static IEnumerable<RangeInfo<TRange, TResult>> CompressPreorderedToRanges<TRange, TItems, TResult>(this IEnumerable<TItems> sorted, Func<TItems, TRange> valueSelector, Func<TItems, TResult>? resultSelector, DirectSuccessorCheck<TRange, TItems, TResult> successorCheck, int maxRangeChunkSize = 0) where TRange : struct, INumber<TRange>
    {
        // Holds the range being built. It stays null until the first item, so empty input yields
        // no range at all.
        RangeInfo<TRange>? range = null;

        // Stays null when no resultSelector is given, and every range then has null Items.
        var resultGroup = resultSelector == null ? null : new List<TResult>();
        // Counts the items in the current range, duplicates included. Example: a limit of 3 with
        // values 1..7 gives 1-3, 4-6 and 7-7.
        var currentChunkSize = 0;

        foreach (var item in sorted)
        {
            var value = valueSelector(item);

            if (range is { } openRange)
            {
                // A value equal to the current Stop always extends the range, whatever
                // successorCheck says. && binds tighter than ||, so a full chunk alone also closes
                // the range.
                if (value.CompareTo(openRange.Stop) != 0
                    && !successorCheck(openRange.Stop, item, resultGroup)
                    || maxRangeChunkSize > 0 && currentChunkSize == maxRangeChunkSize)
                {
                    // An empty group is handed on as null, so Items is null rather than empty. The
                    // constructor accepts null; the ! only silences the nullable warning.
                    yield return Create(openRange.Start, openRange.Stop, (resultGroup is { Count: > 0 } ? resultGroup : null)!);
                    range = Create(value, value);
                    currentChunkSize = 0;
                    if (resultSelector != null)
                    {
                        // Uses a new list instead of Clear() because the yielded range wraps the
                        // old list without copying. Reusing that list would change Items of a
                        // range already returned.
                        resultGroup = [];
                        var result = resultSelector(item);
                        // Null results are skipped, so Items can hold fewer entries than the range
                        // has items.
                        if (result != null)
                        {
                            resultGroup.Add(result);
                        }
                    }
                }
                else
                {
                    // Start and Stop are init-only, so a new instance is built for every
                    // extension. Only its Start and Stop are read again.
                    range = Create(openRange.Start, value, resultGroup!);
                    if (resultSelector != null)
                    {
                        var result = resultSelector(item);
                        if (result != null)
                        {
                            resultGroup!.Add(result);
                        }
                    }
                }
            }
            else
            {
                // On the first item currentChunkSize is still 0. It is raised below, as for every
                // other item.
                range = Create(value, value);
                if (resultSelector != null)
                {
                    var result = resultSelector(item);
                    if (result != null)
                    {
                        resultGroup!.Add(result);
                    }
                }
            }

            currentChunkSize++;
        }

        // Flushes the last open range, because the loop only yields when a later item breaks a
        // range.
        if (range != null)
        {
            yield return Create(range.Start, range.Stop, (resultGroup is { Count: > 0 } ? resultGroup : null)!);
        }
    }

    /// <summary>
    /// determines if 'next' is a successor of 'current'
    /// </summary>
    public delegate bool DirectSuccessorCheck<in T>(T current, T next);

    /// <summary>
    /// determines if 'next' is a successor of 'current' (possibly taking 'currentGroup' into account)
    /// </summary>
    public delegate bool DirectSuccessorCheck<in TKey, in TInput, TOutput>(TKey current, TInput next, List<TOutput>? currentGroup);

    /// <summary>
    /// expands 'range' to an IEnumerable
    /// </summary>
    public static IEnumerable<T> Decompress<T>(this RangeInfo<T> range) where T : INumber<T>
    {
        return EnumerableExtensions.Range(range.Start, range.Count);
    }

    /// <summary>
    /// expands 'range' to an IEnumerable
    /// </summary>
    public static IEnumerable<T> Decompress<T>(this in (T Start, T Stop) range) where T : INumber<T>
    {
        return EnumerableExtensions.Range(range.Start, Count(in range));
    }

    /// <summary>
    /// examines 'ranges' for missing ranges, starting at 'startingNumber'
    /// </summary>
    public static IEnumerable<RangeInfo<T>> GetMissing<T>(this IEnumerable<RangeInfo<T>> ranges, T startingNumber) where T : INumber<T>
    {
        // startingNumber counts as already covered, so the first gap starts at its successor.
        // Nothing is reported after the last range.
        var last = startingNumber;
        foreach (var range in ranges)
        {
            // A range that starts right after the previous Stop, or at or below it, leaves no gap.
            // Ranges are expected in ascending order without overlap.
            if (range.Start > last.GetSuccessor())
            {
                // The object initializer uses the parameterless constructor, so the Stop >= Start
                // check does not run for this gap range.
                yield return new RangeInfo<T>
                {
                    Start = last.GetSuccessor(),
                    Stop = range.Start.GetPredecessor()
                };
            }

            // Ranges that end below the starting number leave it as it is.
            last = T.Max(last, range.Stop);
        }
    }

    /// <summary>
    /// expands 'ranges' to a stream of values contained in these ranges
    /// </summary>
    public static IEnumerable<T> DecompressRanges<T>(this IEnumerable<RangeInfo<T>> ranges) where T : INumber<T>
    {
        return ranges.SelectMany(Decompress);
    }

    /// <summary>
    /// The list is wrapped, not copied, so later changes to 'items' show through Items.
    /// </summary>
    public static RangeInfo<TRange,TItem> Create<TRange, TItem>(TRange start, TRange stop, List<TItem> items) where TRange : INumber<TRange> =>
        new(start, stop, items);

    public static RangeInfo<T> Create<T>(T start, T stop) where T : INumber<T> =>
        new(start, stop);
}

/// <summary>
/// A range together with the items collected for it. Items is null when none were collected.
/// </summary>
[DataContract(Namespace = "urn:schemas-solrinix-de:common")]
public class RangeInfo<TRange, TItem> : RangeInfo<TRange>
    where TRange : INumber<TRange>
{
    /// <summary>
    /// Start and Stop are set by the base constructor, which is why the required-member check can
    /// be lifted here.
    /// </summary>
    [SetsRequiredMembers]
    internal RangeInfo(TRange start, TRange stop, List<TItem>? items)
        : base(start, stop)
    {
        Items = items != null ? new ReadOnlyCollection<TItem>(items) : null;
    }

    /// <summary>
    /// Leaves Start, Stop and Items at their defaults.
    /// </summary>
    protected RangeInfo()
    {
    }

    /// <summary>
    /// The private setter lets the DataContract serializer fill the value, while other code can
    /// only read it.
    /// </summary>
    [DataMember]
    public ReadOnlyCollection<TItem>? Items { get; private set; }
}

[DataContract(Namespace = "urn:schemas-solrinix-de:common")]
public partial class RangeInfo<T> where T : INumber<T>
{
    [SetsRequiredMembers]
    public RangeInfo(T start, T stop)
    {
        // Start == Stop is allowed and describes a single value. Only an inverted range is
        // rejected.
        if (Comparer<T>.Default.Compare(stop, start) < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(stop), "Must NOT be smaller than param 'start'!");
        }

        Start = start;
        Stop = stop;
    }

    /// <summary>
    /// Meant for object initializers. required forces Start and Stop to be set, but the Stop &gt;=
    /// Start check does not run.
    /// </summary>
    public RangeInfo()
    {
    }

    [DataMember]
    public required T Start { get; init; }

    [DataMember]
    public required T Stop { get; init; }
}
