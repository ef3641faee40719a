/*
 * Sorts items into a tree of named nodes: AddItem walks the given segment names down from this
 * node, creating each missing child through CreateSub, and stores the item in the last node
 * reached, while Path joins the names of the node's ancestors.
 */
namespace SolriNix.FrameworkExtensions.GenericCollections;

public class TreeBuilder<T>
{
    private readonly TreeBuilder<T>? parent;

    public TreeBuilder(string rootName = "√") : this(rootName, null)
    {
    }

    protected TreeBuilder(string name, TreeBuilder<T>? parent)
    {
        this.Name = name;
        this.parent = parent;
    }

    public string Name { get; }

    /// <summary>
    /// Rebuilt recursively on each read; a child "a" under the default root gives "√\a\".
    /// </summary>
    public string Path => (this.parent?.Path ?? "") + this.Name + "\\";

    public IReadOnlyCollection<T> Items => this.items;

    public IReadOnlyCollection<TreeBuilder<T>> Children => this.children.Values;

    public void AddItem(T item, IEnumerable<string> parentPath)
    {
        var current = this;
        // An empty parentPath stores the item on this node itself; a segment name already present
        // reuses that child.
        foreach (var parentDir in parentPath)
        {
            if (!current.children.TryGetValue(parentDir, out var subTree))
            {
                subTree = current.CreateSub(parentDir);
                current.children.Add(parentDir, subTree);
            }

            current = subTree;
        }

        current.items.Add(item);
    }

    public override string ToString() => typeof(T).Name + "[] @ " + this.Path;

    /// <summary>
    /// Subclasses can override this to create children of their own type; passing this as parent is
    /// what lets Path chain upwards.
    /// </summary>
    protected virtual TreeBuilder<T> CreateSub(string subName) => new(subName, this);

    /// <summary>
    /// Keys use the default string comparison, so names differing only in case become separate
    /// children.
    /// </summary>
    private readonly Dictionary<string, TreeBuilder<T>> children = new();

    private readonly List<T> items = new();
}
