using System.Numerics;

namespace SolriNix.FrameworkExtensions.GenericCollections;

public static partial class RangeInfo
{
    /// <summary>
    /// number of values from Start to Stop, both included
    /// </summary>
    public static T Count<T>(in (T Start, T Stop) range) where T : INumber<T> => range.Stop - range.Start + T.One;

    /// <summary>
    /// examines 'ranges' for missing ranges above zero
    /// </summary>
    public static IEnumerable<RangeInfo<T>> GetMissing<T>(this IEnumerable<RangeInfo<T>> ranges) where T : INumber<T>
        => ranges.GetMissing(T.Zero);

    /// <summary>
    /// the next value, one above 'value'
    /// </summary>
    public static T GetSuccessor<T>(this T value) where T : INumber<T> => value + T.One;

    /// <summary>
    /// the previous value, one below 'value'
    /// </summary>
    public static T GetPredecessor<T>(this T value) where T : INumber<T> => value - T.One;
}

public partial class RangeInfo<T>
{
    /// <summary>
    /// number of values from Start to Stop, both included
    /// </summary>
    public T Count => RangeInfo.Count((Start, Stop));
}

/// <summary>
/// Collects ordered values into contiguous ranges, keeping the items that belong to each range.
/// </summary>
public class RangeAggregatorExtended<T, TItem> where T : INumber<T>
{
    private readonly bool mergeRepeatedValues;
    private readonly List<RangeInfo<T, TItem>> ranges = [];
    private List<TItem> items = [];

    /// <param name="mergeRepeatedValues">when <see langword="true"/>, a value equal to the end of the current range stays in it, else it starts a new range</param>
    public RangeAggregatorExtended(bool mergeRepeatedValues)
    {
        this.mergeRepeatedValues = mergeRepeatedValues;
    }

    /// <summary>
    /// the ranges collected so far
    /// </summary>
    public IReadOnlyList<RangeInfo<T, TItem>> Ranges => ranges;

    /// <summary>
    /// adds 'value' (with its 'item') to the current range when it is the successor of the current range's end, else starts a new range
    /// </summary>
    public RangeAggregatorExtended<T, TItem> AddNext(T value, TItem item, Func<T, T> successor, Func<T, T> predecessor)
    {
        var last = ranges.Count > 0 ? ranges[^1] : null;
        if (last != null && (successor(last.Stop) == value || mergeRepeatedValues && last.Stop == value))
        {
            items.Add(item);
            ranges[^1] = RangeInfo.Create(last.Start, value, items);
        }
        else
        {
            items = [item];
            ranges.Add(RangeInfo.Create(value, value, items));
        }
        return this;
    }
}
