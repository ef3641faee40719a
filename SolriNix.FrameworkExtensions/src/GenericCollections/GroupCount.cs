/*
 * Pairs a key with a count; the totals variant divides Count by the given total, e.g. 5 / 20.0 =
 * 0.25, a fraction rather than a percentage.
 */
using System.Diagnostics;

namespace SolriNix.FrameworkExtensions.GenericCollections;

[DebuggerDisplay("{Count} * {Key}")]
public class GroupCount<T> : IGroupCount<T>, IGroupCount
{
    public T? Key { get; set; }
    public int Count { get; set; }
    object? IGroupCount.Key => this.Key;
}

public class GroupCountWithTotals<T> : GroupCount<T>
{
    private readonly double total;

    public GroupCountWithTotals(double total)
    {
        this.total = total;
    }

    public double PercentOfTotal => this.Count / this.total;
}
