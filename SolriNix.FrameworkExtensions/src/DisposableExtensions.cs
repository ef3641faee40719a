using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using SolriNix.FrameworkExtensions.Diagnostics;

namespace SolriNix.FrameworkExtensions;

/// <summary>Extensions for the .NET framework <see cref="IDisposable"/> interface</summary>
public static class DisposableExtensions // must NEVER add a reference to Assert.IsFalse/Assert.IsTrue or similar out of DevTools.dll assembly since it doesn't like static constructors and other dependencies
{
	/// <summary>Dispose helper that checks for null as target</summary>
	/// <param name="target">Instance to dispose or null</param>
	public static void DisposeExplicitly([AllowNull] this IDisposable target) => target?.Dispose();

	/// <summary>Disposes all items in a collection which are non-null</summary>
	public static void DisposeAll(this IEnumerable<IDisposable?>? items)
	{
		// A null collection does nothing.
		if (items == null)
			return;
		foreach (var item in items)
			item?.Dispose();
	}

	/// <summary>Disposes all items in a collection which are non-null - than sets the collection to null</summary>
	public static void DisposeAndSetNullAll<T>(ref T[]? items) where T : class?, IDisposable?
	{
		// Every slot is cleared before the array reference itself is set to null.
		items.DisposeAndSetNullAll();
		items = null;
	}

	/// <summary>Disposes all items in a collection which are non-null</summary>
	public static void DisposeAndSetNullAll<T>(this T[]? items) where T : class?, IDisposable?
	{
		if (items == null)
			return;
		// Each slot is nulled before its Dispose runs. If one Dispose throws, later items stay
		// undisposed.
		for (var i = 0; i < items.Length; i++)
			DisposeAndSetNull(ref items[i]);
	}

	/// <summary>Removes all items from the collection, disposing them. Reuse this method for other interfaces as well within custom <see cref="IDisposable"/> classes</summary>
	/// <typeparam name="T"><see cref="IDisposable"/> value type</typeparam>
	/// <param name="coll"><see cref="ConcurrentStack{T}"/>, <see cref="ConcurrentQueue{T}"/> or <see cref="ConcurrentBag{T}"/> instance that should be cleared</param>
	/// <returns>Always returns count of disposed instances.</returns>
	public static int ClearAndDisposeAll<T>(this IProducerConsumerCollection<T> coll) where T : IDisposable
	{
		// Takes until the collection is empty, so items added meanwhile are disposed and counted
		// too.
		var result = 0;
		while (true)
			if (coll.TryTake(out var item))
			{
				++result;
				item.Dispose();
			} else break;
		return result;
	}

	/// <summary>Does dispose if target is not null and sets target to null.</summary>
	public static void DisposeAndSetNull<T>([AllowNull] ref T target) where T : class?, IDisposable?
	{
		var value = target;
		// Cleared before disposing, so a throwing or re-entrant Dispose never sees the old
		// reference in target.
		target = null;
		value?.Dispose();
	}


	/// <summary>Asynchronously disposes the target and sets it to null.</summary>
	/// <param name="target">The target object to be disposed and set to null.</param>
	/// <returns>A <see cref="ValueTask"/> representing the asynchronous operation.</returns>
	public static ValueTask DisposeAndSetNullAsync<T>([AllowNull] ref T? target) where T : class, IAsyncDisposable?
	{
		var value = target;
		target = null;
		// A null target yields a default ValueTask, which is already completed.
		return value?.DisposeAsync() ?? new ValueTask();
	}

	/// <summary>Does dispose if target is not null and sets target to null.</summary>
	public static void DisposeIfDisposableAndSetNull<T>([AllowNull] ref T target) where T : class?
	{
		var value = target as IDisposable;
		// A target that is not disposable is still set to null.
		target = null;
		value?.Dispose();
	}

	/// <summary>Does dispose if target is not null and sets target to null.</summary>
	public static void DisposeIfDisposableAndSetNull<T>(ref T? target) where T : struct
	{
		// The struct value is boxed, so Dispose acts on a boxed copy.
		var value = target as IDisposable;
		target = null;
		value?.Dispose();
	}
}
