/*
 * Checks the generic collection extensions: parent/child hierarchies built from flat rows, path
 * trees and recursive walks, integer range compression with gap reporting, chunking and paging,
 * and assorted sequence, dictionary, list and queryable helpers. Node implements both the child
 * and parent interfaces, so one small hand-wired tree serves the downward, upward and
 * path-building walks. The static keyReads counter is used only by QueryableRangesAndMissingIds.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using SolriNix.FrameworkExtensions;
using SolriNix.FrameworkExtensions.GenericCollections;

namespace FLOWWER.Tests.Framework;

public class CollectionTests
{
    private sealed record Row(int Id, int? ParentId, string Name);

    private sealed class Node(string name, params Node[] children) : IRecursiveChildren<Node>, IRecursiveParents<Node>
    {
        public string Name { get; } = name;
        public IEnumerable<Node> Children { get; } = children;
        public Node? Parent { get; set; }
    }

    [Fact]
    public void BuildHierarchyNestsRowsUnderTheirParents()
    {
        // Row 1 has no parent and becomes the single root; rows 2 and 3 hang under 1, and row 4
        // hangs under 2.
        var rows = new[] { new Row(1, null, "root"), new Row(2, 1, "a"), new Row(3, 1, "b"), new Row(4, 2, "a1") };

        var roots = rows.BuildHierarchy<Row, int>(r => r.Id, r => r.ParentId);
        // The strict variant folds each row together with its children's results, so a leaf shows
        // empty parentheses and the whole tree renders as root(a(a1()),b()).
        var names = rows.BuildHierarchyStrict<Row, int, string>(r => r.Id, r => r.ParentId, (r, children) => r.Name + "(" + string.Join(",", children ?? []) + ")");

        var root = Assert.Single(roots);
        Assert.Equal(["a", "b"], root.Children.Select(c => c.Node.Name));
        Assert.Equal("a1", root.Children.First().Children.Single().Node.Name);
        // A childless node has a null Children collection, not an empty one.
        Assert.Null(root.Children.Last().Children);
        Assert.Equal(["root(a(a1()),b())"], names);
    }

    [Fact]
    public void TreesPathsAndRecursiveWalks()
    {
        // x and y share the single segment docs, while z goes one segment deeper, so the docs node
        // holds x and y and its only child node holds z.
        var tree = new[] { "x", "y", "z" }.BuildTree(item => item == "z" ? ["docs", "2024"] : ["docs"]);
        var leaf = new Node("a1");
        var root = new Node("root", new Node("a", leaf), new Node("b"));
        // Parent links are set by hand because the Node constructor only stores children; the walk
        // towards the root and BuildPath both need them.
        leaf.Parent = root.Children.First();
        root.Children.First().Parent = root;

        // A path is the root marker followed by each segment, with a backslash after every part.
        Assert.Equal(@"√\docs\2024\", tree.Children.Single().Children.Single().Path);
        Assert.Equal(["x", "y"], tree.Children.Single().Items);
        // Passing true gives depth-first pre-order (a1 comes before b); passing false gives level
        // order (b comes before a1).
        Assert.Equal(["root", "a", "a1", "b"], root.EnumerateRecursive(true).Select(n => n.Name));
        Assert.Equal(["root", "a", "b", "a1"], root.EnumerateRecursive(false).Select(n => n.Name));
        Assert.Equal(["a1", "a", "root"], leaf.EnumerateTowardsRoot().Select(n => n.Name));
        // BuildPath follows Parent links up from the leaf and returns the nodes root first.
        Assert.Equal(["root", "a", "a1"], StackExtensions.BuildPath(leaf, n => n.Parent!).Select(n => n.Name));
        // Every node reached recursively gets an entry, four in total.
        Assert.Equal(4, new[] { root }.ToDictionaryRecursive(n => n.Name).Count);
    }

    [Fact]
    public void RangesCompressDecompressAndReportGaps()
    {
        // The input must be ordered; consecutive integers merge into inclusive start/stop ranges,
        // so 1,2,3 becomes (1,3) with Count 3.
        var ranges = new[] { 1, 2, 3, 5, 6, 9 }.OrderBy(i => i).CompressToRanges().ToList();

        Assert.Equal([(1, 3), (5, 6), (9, 9)], ranges.Select(r => (r.Start, r.Stop)));
        Assert.Equal([1, 2, 3, 5, 6, 9], ranges.DecompressRanges());
        Assert.Equal(3, ranges[0].Count);
        // Gaps between ranges are reported: 4 lies between (1,3) and (5,6), and 7..8 lies before
        // 9. Starting at 1 gives the same result as the overload without a start.
        Assert.Equal([(4, 4), (7, 8)], ranges.GetMissing(1).Select(r => (r.Start, r.Stop)));
        Assert.Equal([(4, 4), (7, 8)], ranges.GetMissing().Select(r => (r.Start, r.Stop)));
        // Only the part of a gap above the given value is reported. The gap 12..19 shrinks to
        // 16..19, and 7..9 lies wholly below 15, so it disappears.
        Assert.Equal([(16, 19)], new[] { 4, 5, 6, 10, 11, 20 }.OrderBy(i => i).CompressToRanges().GetMissing(15).Select(r => (r.Start, r.Stop)));
        // With the argument 2, the first range produced is (1,2) instead of the full run (1,5).
        Assert.Equal([(1, 2)], new[] { 1, 2, 3, 4, 5 }.OrderBy(i => i).CompressToRanges(2).Take(1).Select(r => (r.Start, r.Stop)));
        // A start above the stop is rejected.
        Assert.Throws<ArgumentOutOfRangeException>(() => new RangeInfo<int>(5, 4));
    }

    /// <summary>
    /// Counts key-selector calls so the test can see how often GetRanges evaluates the key.
    /// </summary>
    private static int keyReads;

    private static int CountedKey(Row row)
    {
        keyReads++;
        return row.Id;
    }

    [Fact]
    public void QueryableRangesAndMissingIds()
    {
        // The ids arrive unordered, and GetRanges sorts them itself; the id 0 appears in no range,
        // and gaps are counted from 1.
        var ids = new[] { 7, 2, 3, 0, 5, 6 }.Select(i => new Row(i, null, "")).AsQueryable();

        Assert.Equal([(2, 3), (5, 7)], ids.GetRanges(r => r.Id).Select(r => (r.Start, r.Stop)));
        Assert.Equal([(2, 3), (5, 7)], ids.GetRanges(r => CountedKey(r)).Select(r => (r.Start, r.Stop)));
        // Six rows give six reads, so the key is evaluated once per row.
        Assert.Equal(6, keyReads);
        Assert.Equal([(1, 1), (4, 4)], ids.GetMissingIDs(r => r.Id).Select(r => (r.Start, r.Stop)));
        // Shifting the keys down by one gives -1,1,2,4,5,6; the -1 does not count, so only 3 is
        // missing.
        Assert.Equal([(3L, 3L)], ids.GetMissingIDs(r => (long)r.Id - 1).Select(r => (r.Start, r.Stop)));
    }

    /// <summary>
    /// Sleeps before yielding the listed values, so time-based chunking sees pauses in the stream.
    /// </summary>
    private static IEnumerable<int> PausedBefore(params int[] paused)
    {
        for (var i = 1; i <= 7; i++)
        {
            if (paused.Contains(i))
                Thread.Sleep(500);
            yield return i;
        }
    }

    [Fact]
    public void ChunksAndPages()
    {
        var groups = new[] { 1, 1, 1, 1, 2, 2, 2, 2, 2, 3, 3, 3 }.GroupBy(i => i);

        Assert.Equal([3, 3, 1], Enumerable.Range(1, 7).ToChunks(3).Select(c => c.Count));
        // With a 250 ms window and a 500 ms pause before 3 and before 6, a chunk closes at each
        // pause, long before the size limit of 100 is reached.
        Assert.Equal([[1, 2], [3, 4, 5], [6, 7]], PausedBefore(3, 6).ToChunks(100, TimeSpan.FromMilliseconds(250)));
        // Group chunking counts group elements: the 4 ones and 5 twos make 9, and adding the three
        // 3s would exceed 10, so the 3s start a new chunk.
        Assert.Equal([[1, 2], [3]], groups.ToChunks(10).Select(c => c.Select(g => g.Key)));
        Assert.Equal(Enumerable.Range(1, 25000), Enumerable.Range(1, 25000).RetrieveAllByOptimizedChunks());
        // Page 3 with size 10 skips 20 items, leaving 21 and 22; page 0 throws, but only once the
        // result is enumerated.
        Assert.Equal([21, 22], Enumerable.Range(1, 22).FilterToPage(10, 3));
        Assert.Throws<ArgumentOutOfRangeException>(() => Enumerable.Range(1, 5).FilterToPage(10, 0).ToList());
        // Counting stops at the limit of 3; a limit of 0 counts all 5.
        Assert.Equal(3, Enumerable.Range(1, 100).Count(3));
        Assert.Equal(5, Enumerable.Range(1, 5).Count(0));
    }

    [Fact]
    public void SequenceDictionaryAndListHelpers()
    {
        // Only neighbouring equal keys are grouped, so the trailing 1 forms its own run.
        var runs = new[] { 1, 1, 2, 2, 2, 1 }.GroupBySequentialOccurrence(i => i).Select(g => (g.Key, g.Count())).ToList();
        var reverse = new Dictionary<string, IReadOnlyCollection<int>> { ["odd"] = [1, 3], ["even"] = [2] }.ToReverseDictionary();
        var list = new List<string> { "a", "b", "c" };
        var sorted = new ObservableCollection<int> { 1, 2, 2, 3 };
        var query = new[] { 3, 1, 2 }.AsQueryable().OrderBy(i => i % 2);

        Assert.Equal([(1, 2), (2, 3), (1, 1)], runs);
        // Each result combines neighbouring items: 1+2 and 2+3.
        Assert.Equal([3, 5], new[] { 1, 2, 3 }.SelectIntermediateRows((a, b) => a + b));
        Assert.Equal("0aff", new byte[] { 0x0a, 0xff }.ToHexString());
        Assert.Equal("0AFF", new byte[] { 0x0a, 0xff }.ToHexString(true));
        // The 2 MiB buffers check large inputs, with two hex digits per byte for both the array
        // and the span overload.
        Assert.Equal(new string('0', 4 << 20), new byte[2 << 20].ToHexString());
        Assert.Equal(new string('0', 4 << 20), ((ReadOnlySpan<byte>)new byte[2 << 20]).ToHexString());
        Assert.Equal("even", reverse[2]);
        Assert.Equal(7, new Dictionary<string, int> { ["a"] = 7 }.GetValueOrDefaultEx("a", -1));
        Assert.Null(new Dictionary<string, int>().GetValueOrNullEx("a"));
        Assert.Equal(2, new Dictionary<string, int> { ["a"] = 1 }.TransformValue((k, v) => v * 2)["a"]);
        Assert.True(list.MoveUp("b"));
        // The list is now b,a,c; MoveUp returns false once the item is already first, and MoveDown
        // returns false once it is last.
        Assert.False(list.MoveUp("b"));
        Assert.True(list.MoveDown("a"));
        Assert.False(list.MoveDown("a"));
        Assert.Equal(["b", "c", "a"], list);
        // The returned index is where the new 2 landed: after the existing 2s, at index 3.
        Assert.Equal(3, sorted.InsertSorted(2, i => i));
        // The query is already ordered by i % 2, giving 2 then 3 and 1; SmartOrderBy adds the key
        // as a descending secondary order, so 3 stays before 1.
        Assert.Equal([2, 3, 1], query.SmartOrderBy(i => i, ListSortDirection.Descending));
        // On an unordered query the key becomes the primary order; a constant key keeps the
        // original order.
        Assert.Equal([3, 1, 2], new[] { 3, 1, 2 }.AsQueryable().SmartOrderBy(i => 0));
        Assert.Equal([3], new[] { 3, 1, 2 }.AsQueryable().ConditionalWhere(i => i > 2));
        // With false the filter is skipped, and all three items remain.
        Assert.Equal(3, new[] { 3, 1, 2 }.AsQueryable().ConditionalWhere(false, i => i > 2).Count());
    }
}
