namespace SolriNix.FrameworkExtensions.GenericCollections;

/// <summary>A group key with the number of its elements.</summary>
public interface IGroupCount
{
    object? Key { get; }
    int Count { get; }
}

/// <summary>A typed group key with the number of its elements.</summary>
public interface IGroupCount<out T>
{
    T? Key { get; }
    int Count { get; }
}
