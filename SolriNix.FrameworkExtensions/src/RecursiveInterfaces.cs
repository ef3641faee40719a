namespace SolriNix.FrameworkExtensions;

/// <summary>A node whose sub-nodes are walked by <see cref="EnumerableExtensions.EnumerateRecursive{T}(T, bool, ExceptionHandler{T}?)"/>.</summary>
public interface IRecursiveChildren<out T>
{
	IEnumerable<T>? Children { get; }
}

/// <summary>A node whose ancestors are walked by <see cref="EnumerableExtensions.EnumerateTowardsRoot{T}(T)"/>.</summary>
public interface IRecursiveParents<out T>
{
	T? Parent { get; }
}
