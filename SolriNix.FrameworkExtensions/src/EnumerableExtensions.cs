using System.Buffers;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Concurrent;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

using SolriNix.FrameworkExtensions.GenericCollections;

namespace SolriNix.FrameworkExtensions;

public static class EnumerableExtensions {
	#region SingleIfSingleOrDefaultIfNoneOrMultiple

	public static T? SingleIfSingleOrDefaultIfNoneOrMultiple<T>( this IEnumerable<T> items, Predicate<T> predicate ) {
		int total = 0;

		T? result = default;
		foreach ( T item in items ) {
			if ( predicate( item ) ) {
				total++;

				// There were more than single
				if ( total > 1 )
					return default;

				result = item;
			}
		}

		// There were exact single one or no others at all
		return result;
	}

	#endregion SingleIfSingleOrDefaultIfNoneOrMultiple

	#region SelectIntermediateRows

	public delegate TOut IntermediateRowBuilder<in TIn, out TOut>( TIn previousRow, TIn nextRow );

	public static IEnumerable<TOut> SelectIntermediateRows<TIn, TOut>( this IEnumerable<TIn> input, IntermediateRowBuilder<TIn, TOut> processor ) {
		// Because the method is an iterator, this check is deferred until enumeration begins.
		if ( processor is null )
			throw new ArgumentNullException( nameof( processor ) );

		using IEnumerator<TIn> enumerator = input.GetEnumerator();
		// An input of zero or one item yields nothing. Otherwise n items yield n - 1 results, one
		// for each consecutive pair.
		if ( !enumerator.MoveNext() ) {
			yield break;
		}
		TIn prev = enumerator.Current;

		while ( enumerator.MoveNext() ) {
			TIn next = enumerator.Current;
			yield return processor( prev, next );
			prev = next;
		}
	}

	#endregion SelectIntermediateRows

	#region Extract Values and Results

	/// <summary>
	/// Deferred: every enumeration invokes the providers again. Each Lazy value is created only on
	/// first access.
	/// </summary>
	public static IEnumerable<T> SelectResults<T>( this IEnumerable<Func<T>> providers ) => providers.Select( provider => provider() );

	public static IEnumerable<T> SelectValues<T>( this IEnumerable<Lazy<T>> lazyValues ) => lazyValues.Select( lazy => lazy.Value );

	#endregion Extract Values and Results

	#region Chunking

	/// <summary>
	/// For reference-type elements the List backing array holds pointers, so a full chunk's array
	/// is 84960 bytes. That is 10620 elements on 64-bit and 21240 on 32-bit, just below the
	/// 85000-byte large object heap threshold. Value types larger than a pointer exceed it.
	/// </summary>
	public static readonly int OptimalChunkSize = 84960 / IntPtr.Size;

	public static List<T> RetrieveAllByOptimizedChunks<T>( this IEnumerable<T> query, CancellationToken cancellationToken = default ) {
		// Cancellation stops reading and returns what was read so far; it does not throw.
		List<T>[] chunks = query.ToChunks( cancellationToken: cancellationToken ).ToArray();
		switch (chunks.Length) {
			case 0: {
					return new( 0 );
				}
			default: {
					// Relies on ToChunks without a timeout emitting only full chunks except the
					// last. Example on 64-bit: 3 chunks with 5 items in the last give 2 * 10620 +
					// 5 = 21245, so merging never regrows the list.
					int totalCount = ( chunks.Length - 1 ) * OptimalChunkSize + chunks[ ^1 ].Count;
					List<T> merged = new( totalCount );
					foreach ( List<T> chunk in chunks ) {
						merged.AddRange( chunk );
					}
					return merged;
				}
		}
	}

	#endregion Chunking

	#region Count until Max

	public static int Count( this IEnumerable source, int maxValueOfInterest ) {
		int total = 0;
		IEnumerator it = source.GetEnumerator();
		try {
			while ( it.MoveNext() ) {
				// Stops enumerating once maxValueOfInterest items are seen. For 0 or less the
				// pre-increment never matches, so every item is counted.
				if ( ++total == maxValueOfInterest ) {
					break;
				}
			}
		} finally {
			DisposableExtensions.DisposeIfDisposableAndSetNull( ref it );
		}
		return total;
	}

	#endregion Count until Max

	#region MergeFlags

	public static long MergeFlags<TItem>( this IEnumerable<TItem> items, Func<TItem, long> valueExtractor ) {
		return MergeFlags( items.Select( valueExtractor ) );
	}

	/// <summary>
	/// Empty input yields 0.
	/// </summary>
	public static long MergeFlags( this IEnumerable<long> items ) {
		long resultRaw = 0;
		foreach ( long item in items ) {
			resultRaw |= item;
		}
		return resultRaw;
	}

	#endregion MergeFlags

	#region Flatten

	public static Dictionary<TKey, TValue> ToDictionaryRecursive<TKey, TValue>(
		this IEnumerable<TValue> items,
		Func<TValue, TKey> keyExtractor,
		IEqualityComparer<TKey>? comparer = null )
	where TValue : IRecursiveChildren<TValue> {
		// Every node in the tree becomes an entry. A key repeated anywhere in the tree throws, as
		// Dictionary does on duplicates.
		return items
			.EnumerateRecursive( true )
			.ToDictionary( keyExtractor, comparer );
	}

	#endregion Flatten

	#region ToDictionary

	public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(
		this IEnumerable<Tuple<TKey, TValue>> tuples,
		IEqualityComparer<TKey>? comparer = null ) {
		return tuples.ToDictionary(
			t => t.Item1,
			t => t.Item2,
			comparer
		);
	}
	public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(
		this IEnumerable<(TKey Key, TValue Value)> tuples,
		IEqualityComparer<TKey>? comparer = null ) {
		return tuples.ToDictionary(
			t => t.Key,
			t => t.Value,
			comparer
		);
	}

	#endregion ToDictionary

	#region ToOrderDictionary

	public static IEnumerable<(T Item, int Index)> WithArrayIndex<T>( this T[] array ) {
		int i = 0;
		while ( i < array.Length ) {
			yield return ( array[ i ], i );
			i++;
		}
	}

	public static IEnumerable<(T Item, int Index)> WithIndex<T>( this IEnumerable<T> list ) => list.Select( ( t, i ) => ( t, i ) );

	/// <summary>
	/// Duplicate items throw ArgumentException, so each value maps to its single position.
	/// </summary>
	public static Dictionary<T, int> ToOrderDictionary<T>( this IEnumerable<T> items, IEqualityComparer<T>? comparer = null ) {
		return items
			.WithIndex()
			.ToDictionary(
				valueTuple => valueTuple.Item,
				valueTuple => valueTuple.Index,
				comparer
			);
	}

	#endregion ToOrderDictionary

	#region To LinkedList

	public static LinkedList<T> ToLinkedList<T>( IEnumerable<T> source ) => new( source );

	#endregion To LinkedList

	public static IEnumerable<T> AsCancellable<T>(
		this IEnumerable<T> source,
		CancellationToken cancellationToken,
		int callbackMod,
		Action<int> callbackHandler ) => source.AsCancellable( cancellationToken, ( callbackHandler, callbackMod ) );

	public static IEnumerable<T> AsCancellable<T>(
		this IEnumerable<T> source,
		CancellationToken cancellationToken,
		(Action<int> handler, int modulo)? callback = null ) {

		// Like the rest of this iterator, this check runs on the first MoveNext, not when
		// AsCancellable is called.
		if ( cancellationToken.IsCancellationRequested ) {
			yield break;
		}

		int counter = 0;
		foreach ( T item in source ) {
			// Cancellation ends the sequence quietly without throwing. It is checked only before
			// each item is handed out.
			if ( cancellationToken.IsCancellationRequested )
				yield break;

			if ( callback.HasValue ) {
				(Action<int> handler, int modulo) = callback.GetValueOrDefault();
				// counter is incremented before the handler runs, so it fires on the 1st,
				// (modulo+1)th, ... item and receives those 1-based counts. With modulo 100 it is
				// called with 1, 101, 201. A modulo of 0 throws DivideByZeroException.
				if ( counter++ % modulo == 0 )
					handler( counter );
			}

			yield return item;
		}
	}

	#region IEnumerable.SelectMany()

	public static IEnumerable<T> SelectMany<T>( this IEnumerable<IEnumerable<T>> source ) => source.SelectMany( DelegateExtensions<IEnumerable<T>>.PassThrough );

	#endregion IEnumerable.SelectMany()

	#region IQueryable.ToChunks<T>(...)

	public static IEnumerable<List<T>> ToChunks<T>( this IEnumerable<T> source, int chunkSize, TimeSpan? chunkTimeout = null ) {
		return source.ToChunks( chunkSize, CancellationToken.None, chunkTimeout );
	}

	public static IEnumerable<List<T>> ToChunks<T>( this IEnumerable<T> source, CancellationToken cancellationToken, TimeSpan? chunkTimeout = null ) {
		return source.ToChunks( OptimalChunkSize, cancellationToken, chunkTimeout );
	}

	public static IEnumerable<List<T>> ToChunks<T>( this IEnumerable<T> source, int chunkSize, CancellationToken cancellationToken, TimeSpan? chunkTimeout = null ) {
		List<T>? chunk = null;

		Stopwatch? sw = chunkTimeout.HasValue ? Stopwatch.StartNew() : null;

		foreach ( T item in source ) {
			// Check if Timeout elapsed, if yes start a new chunk...
			if ( sw is not null && chunk is not null ) {
				TimeSpan elapsed = sw.Elapsed;
				if ( elapsed >= chunkTimeout ) {
					yield return chunk;

					// Allocate the next chunk
					chunk = null;
				}
			}

			// empty chunk; allocate the full chunk right away for optimized performance; its timeout
			// counts from here
			if ( chunk is null ) {
				chunk = new List<T>( chunkSize );
				sw?.Restart();
			}

			// add item to chunk
			chunk.Add( item );

			// chunk is full => release and drop reference
			if ( chunk.Count >= chunkSize ) {
				// A full chunk is emitted before the next source item is read. A chunkSize of 0
				// yields one-item chunks; a negative size throws from the List constructor.
				yield return chunk;

				// Allocate the next chunk
				chunk = null;
			}

			// Checked after the item is added, so the item read last is kept and the partial chunk
			// is still emitted below.
			if ( cancellationToken.IsCancellationRequested ) {
				break;
			}
		}

		if ( chunk is not null ) {
			yield return chunk;
		}
	}

	#endregion IQueryable.ToChunks(...)

	#region  Chunk by grouping

	public static IEnumerable<List<IGrouping<TKey, TValue>>> ToChunks<TKey, TValue>( this IEnumerable<IGrouping<TKey, TValue>> input, int desiredChunkSumCount ) {
		// Example with 10: group counts 4, 5, 3 emit [4, 5] and carry 3. Counts 4, 6 emit [4] and
		// carry 6, because reaching the threshold exactly also fires. Count() re-enumerates every
		// group on each check.
		return input.ToChunks( chunk => chunk.Sum( g => g.Count() ) >= desiredChunkSumCount );
	}

	/// <returns>Move to next Chunk (true); add current Group to Chunk (false).</returns>
	public static IEnumerable<List<IGrouping<TKey, TValue>>> ToChunks<TKey, TValue>(
		this IEnumerable<IGrouping<TKey, TValue>> input,
		Func<List<IGrouping<TKey, TValue>>, bool> releaseCheck ) {

		List<IGrouping<TKey, TValue>> chunk = [ ];
		foreach ( IGrouping<TKey, TValue> group in input ) {
			chunk.Add( group );

			// When the check fires on a chunk of several groups, the group that tipped it moves to
			// the next chunk. So every emitted chunk of more than one group fails the check. A
			// single group that satisfies the check alone is emitted by itself.
			if ( releaseCheck( chunk ) ) {
				IGrouping<TKey, TValue>? overflow;
				if ( chunk.Count > 1 ) {
					overflow = chunk.Last();
					chunk.Remove( overflow );
				} else {
					overflow = default;
				}
				yield return chunk;

				chunk = [ ];
				if ( overflow is not null ) {
					chunk.Add( overflow );
				}
			}
		}

		if ( chunk.Count > 0 ) {
			yield return chunk;
		}
	}

	#endregion  Chunk by grouping

	#region Paging Extension

	/// <summary>
	/// Skip and Take the designated page.
	/// Parameter <paramref name="pageNo"/> use the Human-Mathematical-Numbering starting at [1..].
	/// </summary>
	public static IEnumerable<T> FilterToPage<T>( this IEnumerable<T> query, int pageSize, int pageNo ) {
		if ( pageNo < 1 ) {
			throw new ArgumentOutOfRangeException( nameof( pageNo ), pageNo, "Must be greater zero!" );
		}

		if ( pageSize < 1 ) {
			throw new ArgumentOutOfRangeException( nameof( pageSize ), pageSize, "Must be greater zero!" );
		}

		// Example: pageSize 20 and pageNo 3 skip 40 items and take items 41 to 60.
		int itemsCountToSkip = ( pageNo - 1 ) * pageSize;

		return query
			.Skip( itemsCountToSkip )
			.Take( pageSize );
	}

	#endregion Paging Extension

	#region Range

	/// <summary>
	/// count is a number of steps, not an end value: Range(5, 3) yields 5, 6, 7. A count of zero or
	/// less yields nothing. Steps are of one, also for floating-point types.
	/// </summary>
	public static IEnumerable<T> Range<T>( T start, T count ) where T : INumber<T> {
		for ( T i = T.Zero; i < count; i++ ) {
			yield return start + i;
		}
	}

	#endregion Range

	#region HexString

	public static string? ToHexString( this in ReadOnlySpan<byte> bytes, bool uppercase = false ) {
		// Empty input returns null, not an empty string.
		if ( bytes.Length == 0 ) {
			return default;
		}

		int offsetLetter, offsetDigit;
		// The offsets are paired so that offsetLetter + offsetDigit is '0' in both cases: 87 - 39
		// and 55 - 7 both give 48.
		if ( uppercase ) { offsetLetter = 'A' - 10; offsetDigit = -7; } else { offsetLetter = 'a' - 10; offsetDigit = -39; }
		// Only short inputs go on the stack; a long one would overflow it.
		Span<char> c = bytes.Length <= 512 ? stackalloc char[ bytes.Length * 2 ] : new char[ bytes.Length * 2 ];
		int b;
		for ( int bx = 0; bx < bytes.Length; bx++ ) {
			b = bytes[ bx ] >> 4;
			// Branchless nibble-to-hex mapping: (b - 10) >> 31 is -1 for b below 10 and 0
			// otherwise, so offsetDigit is added only for digits. Lowercase example: b = 12 gives
			// 87 + 12 = 99, which is 'c'; b = 3 gives 87 + 3 - 39 = 51, which is '3'. Uppercase
			// works the same way with 55 and -7.
			c[ bx * 2 ] = (char)( offsetLetter + b + ( ( b - 10 >> 31 ) & offsetDigit ) );
			b = bytes[ bx ] & 0xF;
			c[ bx * 2 + 1 ] = (char)( offsetLetter + b + ( ( b - 10 >> 31 ) & offsetDigit ) );
		}
		return new string( c );
	}

	public static string? ToHexString( this byte[]? bytes, bool uppercase = false ) {
		// A null or empty array returns null, not an empty string.
		if ( bytes is not { Length: > 0 } ) {
			return default;
		}

		int offsetLetter, offsetDigit;
		if ( uppercase ) { offsetLetter = 'A' - 10; offsetDigit = -7; } else { offsetLetter = 'a' - 10; offsetDigit = -39; }
		// Only short inputs go on the stack; a long one would overflow it.
		Span<char> c = bytes.Length <= 512 ? stackalloc char[ bytes.Length * 2 ] : new char[ bytes.Length * 2 ];
		int b;
		for ( int bx = 0; bx < bytes.Length; bx++ ) {
			b = bytes[ bx ] >> 4;
			// Same branchless mapping as the span overload; the two must be changed together.
			c[ bx * 2 ] = (char)( offsetLetter + b + ( ( b - 10 >> 31 ) & offsetDigit ) );
			b = bytes[ bx ] & 0xF;
			c[ bx * 2 + 1 ] = (char)( offsetLetter + b + ( ( b - 10 >> 31 ) & offsetDigit ) );
		}
		return new string( c );
	}

	[MethodImpl( MethodImplOptions.AggressiveInlining )] public static string? ToHexLowercaseString( this byte[] bytes ) => bytes.ToHexString( false );

	[MethodImpl( MethodImplOptions.AggressiveInlining )] public static string? ToHexUppercaseString( this byte[] bytes ) => bytes.ToHexString( true );

	#endregion HexString

	#region GroupCount<TKey>

	public static IEnumerable<GroupCount<TKey>> GetGroupCount<TSource, TKey>( this IEnumerable<IGrouping<TKey, TSource>> source ) {
		// Count() enumerates each group.
		return source.Select( g => new GroupCount<TKey> { Key = g.Key, Count = g.Count() } );
	}

	#endregion GroupCount<TKey>

	#region OrderBySelf()

	[MethodImpl( MethodImplOptions.AggressiveInlining )] public static IOrderedEnumerable<T> OrderBySelf<T>( this IEnumerable<T> source ) => source.OrderBy( DelegateExtensions<T>.PassThrough );
	[MethodImpl( MethodImplOptions.AggressiveInlining )] public static IOrderedEnumerable<T> OrderBySelfDescending<T>( this IEnumerable<T> source ) => source.OrderByDescending( DelegateExtensions<T>.PassThrough );

	#endregion OrderBySelf()

	#region GroupBySequentialOccurrence()

	public static IEnumerable<ListBasedGrouping<TKey, TCol>> GroupBySequentialOccurrence<TCol, TKey>( this IEnumerable<TCol> source, Func<TCol, TKey> keySelector ) {
		LinkedList<TCol>? col = default;
		EqualityComparer<TKey> comparer = EqualityComparer<TKey>.Default;
		TKey key = default!;

		foreach ( TCol item in source ) {
			TKey itemKey = keySelector( item );

			// Is the item the first in this continuous group?
			if ( col is null || !comparer.Equals( itemKey, key ) ) {
				// is this the first item at all?
				if ( col is not null && col.Count > 0 ) {
					yield return new ListBasedGrouping<TKey, TCol>( key, col );
				}

				// Overwrite new key and collection
				key = itemKey;
				col = new();
			}

			// add item to current collection
			col.AddLast( item );
		}

		// Possibility in case there are no items in the underlying source at all!
		if ( col is not null && col.Count > 0 ) {
			yield return new ListBasedGrouping<TKey, TCol>( key, col );
		}
	}

	#endregion

	#region BuildTree()

	public static TreeBuilder<T> BuildTree<T>( this IEnumerable<T> allItems, Func<T, IEnumerable<string>> parentPathRetriever ) {
		TreeBuilder<T> treeBuilder = new( "√" );
		foreach ( T item in allItems ) {
			treeBuilder.AddItem( item, parentPathRetriever( item ) );
		}

		return treeBuilder;
	}

	#endregion BuildTree()

	#region SelectGroupKeys()

	public static IEnumerable<TKey> SelectGroupKeys<TKey, TValue>( this IEnumerable<IGrouping<TKey, TValue>> source ) => source.Select( g => g.Key );

	public static IEnumerable<IGrouping<TKey, TValue>> OrderByGroupKey<TKey, TValue>( this IEnumerable<IGrouping<TKey, TValue>> source ) => source.OrderBy( g => g.Key );

	#endregion

	#region IGrouping<TKey, TElement>.ToArrayDictionary()

	public static Dictionary<TKey, TElement[]> ToArrayDictionary<TKey, TElement>( this IEnumerable<IGrouping<TKey, TElement>> groups ) => groups.ToDictionary( g => g.Key, g => g.TryCastAsArrayOrToArray() );

	#endregion IGrouping<TKey, TElement>.ToArrayDictionary()

	#region IGrouping<TKey, TElement>.ToListDictionary()

	public static Dictionary<TKey, List<TElement>> ToListDictionary<TKey, TElement>( this IEnumerable<IGrouping<TKey, TElement>> groups ) => groups.ToDictionary( g => g.Key, g => g.ToList() );

	#endregion IGrouping<TKey, TElement>.ToListDictionary()

	#region IGrouping<TKey, TElement>.ToCollectionDictionary()

	public static Dictionary<TKey, IReadOnlyCollection<TElement>> ToCollectionDictionary<TKey, TElement>( this IEnumerable<IGrouping<TKey, TElement>> groups ) =>
		groups.ToDictionary( g => g.Key, g => g.TryCastAsReadOnlyCollectionOrToList() );

	#endregion IGrouping<TKey, TElement>.ToCollectionDictionary()

	#region ToListDictionary()

	public static IEnumerable<TKey> EnumerateAllKeys<TKey, TValue>( this IEnumerable<KeyValuePair<TKey, TValue>> pairs ) {
		if ( pairs is null )
			throw new ArgumentNullException( nameof( pairs ) );

		return pairs.Select( GenericHelper<TKey, TValue>.KeySelector );
	}
	public static Func<KeyValuePair<TKey, TValue>, TKey> GetKeySelector<TKey, TValue>( this IEnumerable<KeyValuePair<TKey, TValue>> pairs )
		=> GenericHelper<TKey, TValue>.KeySelector;

	public static IEnumerable<TValue> EnumerateAllValues<TKey, TValue>( this IEnumerable<KeyValuePair<TKey, TValue>> pairs ) {
		if ( pairs is null )
			throw new ArgumentNullException( nameof( pairs ) );

		return pairs.Select( GenericHelper<TKey, TValue>.ValueSelector );
	}
	public static Func<KeyValuePair<TKey, TValue>, TValue> GetValueSelector<TKey, TValue>( this IEnumerable<KeyValuePair<TKey, TValue>> pairs )
		=> GenericHelper<TKey, TValue>.ValueSelector;

	/// <summary>
	/// One set of cached static delegates per type pair, so the selector getters always return the
	/// same instance and no delegate is allocated per call.
	/// </summary>
	private static class GenericHelper<TKey, TValue> {
		public static readonly Func<KeyValuePair<TKey, TValue>, TKey> KeySelector = static pair => pair.Key;
		public static readonly Func<KeyValuePair<TKey, TValue>, TValue> ValueSelector = static pair => pair.Value;
	}

	#endregion ToListDictionary()

	public delegate void ExceptionHandler<in T>( T item, Exception ex, out bool handled );
	/// <summary>
	/// Returns false both at the end and on failure; only a non-null exception tells the two apart.
	/// </summary>
	public static bool TryMoveNext<T>( this IEnumerator<T> enumerator, out Exception? exception ) {
		try {
			bool hasValue = enumerator.MoveNext();
			exception = default;
			return hasValue;
		} catch ( Exception ex ) {
			exception = ex;
			return false;
		}
	}

	#region Deconstructor

	public static IEnumerable<TResult> SelectKV<TKey, TValue, TResult>( this IEnumerable<KeyValuePair<TKey, TValue>> source, Func<TKey, TValue, TResult> transform ) {
		foreach ( var (key, value) in source ) {
			yield return transform( key, value );
		}
	}

	#endregion Deconstructor

	#region RecursiveStuff

	/// <summary>
	/// Enumerates recursively the object tree upwards, thus same as <code>while (start != null) { start = start.next; }</code>.
	/// </summary>
	/// <param name="start">The start-reference node, who is also being returned.</param>
	public static IEnumerable<T> EnumerateTowardsRoot<T>( this T start ) where T : class, IRecursiveParents<T> {
		return EnumerateTowardsRoot( start,
			node => node.Parent
		);
	}

	/// <summary>
	/// Enumerates recursively the object tree upwards, thus same as <code>while (start != null) { start = start.next; }</code>.
	/// </summary>
	/// <typeparam name="T">Recursive type</typeparam>
	/// <param name="start">The start-reference node, who is also being returned.</param>
	/// <param name="parentSelector">A function accessing the upward recursion child</param>
	public static IEnumerable<T> EnumerateTowardsRoot<T>( this T start, Func<T, T?> parentSelector )
	where T : class {
		// start itself is yielded first. A cycle of parents never ends.
		while ( start != null ) {
			yield return start;
			start = parentSelector( start );
		}
	}

	/// <summary>
	/// Iterates over the hierarchy of child-items or branches of an initial start item
	/// by downward-stepping via the children-collection (of type <typeparamref name="T"/>).
	/// </summary>
	/// <typeparam name="T">Type of the child-items or branches of the given input item.</typeparam>
	/// <param name="source">Either the start item itself or a collection to be recursively enumerated.</param>
	/// <param name="immediateLevelEnterMode">Adds found sub-children immediately after its parent-node instead appending it at the end of the current enumeration.</param>
	/// <returns>All enumerated child elements. It doesn't emit containers like lists, just the pure value-such elements or nodes.</returns>
	/// <exception cref="Exception"></exception>
	public static IEnumerable<T> EnumerateRecursive<T>(
		this T source,
		bool immediateLevelEnterMode,
		ExceptionHandler<T>? subEnumeratorExceptionHandler = null
	) where T : IRecursiveChildren<T> => source.EnumerateRecursive( parent => parent.Children, immediateLevelEnterMode, subEnumeratorExceptionHandler );

	/// <summary>
	/// Iterates over the hierarchy of child-items or branches of an initial start item
	/// by downward-stepping via the children-collection (of type <typeparamref name="T"/>) defined in the paramemter <paramref name="subSelector"/>.
	/// </summary>
	/// <typeparam name="T">Type of the child-items or branches of the given input item.</typeparam>
	/// <param name="source">Either the start item itself or a collection to be recursively enumerated.</param>
	/// <param name="subSelector">Child-collection retrieval method. This action is called on every newly emitted element.</param>
	/// <param name="immediateLevelEnterMode">Adds found sub-children immediately after its parent-node instead appending it at the end of the current enumeration.</param>
	/// <returns>All enumerated child elements. It doesn't emit containers like lists, just the pure value-such elements or nodes.</returns>
	/// <exception cref="Exception"></exception>
	public static IEnumerable<T> EnumerateRecursive<T>(
		this T source,
		Func<T, IEnumerable<T>?> subSelector,
		bool immediateLevelEnterMode,
		ExceptionHandler<T>? subEnumeratorExceptionHandler = null
	) => new[] { source }.EnumerateRecursive( subSelector, immediateLevelEnterMode, subEnumeratorExceptionHandler );

	/// <summary>
	/// Iterates over the hierarchy of child-items or branches of an initial start item
	/// by downward-stepping via the children-collection (of type <typeparamref name="T"/>).
	/// </summary>
	/// <typeparam name="T">Type of the child-items or branches of the given input item.</typeparam>
	/// <param name="source">Either the start item itself or a collection to be recursively enumerated.</param>
	/// <param name="immediateLevelEnterMode">Adds found sub-children immediately after its parent-node instead appending it at the end of the current enumeration.</param>
	/// <returns>All enumerated child elements. It doesn't emit containers like lists, just the pure value-such elements or nodes.</returns>
	/// <exception cref="Exception"></exception>
	public static IEnumerable<T> EnumerateRecursive<T>(
		this IEnumerable<T> source,
		bool immediateLevelEnterMode,
		ExceptionHandler<T>? subEnumeratorExceptionHandler = null
	) where T : IRecursiveChildren<T> => source.EnumerateRecursive( parent => parent.Children, immediateLevelEnterMode, subEnumeratorExceptionHandler );

	/// <summary>
	/// Iterates over the hierarchy of child-items or branches of an initial start item
	/// by downward-stepping via the children-collection (of type <typeparamref name="T"/>) defined in the paramemter <paramref name="subSelector"/>.
	/// </summary>
	/// <typeparam name="T">Type of the child-items or branches of the given input item.</typeparam>
	/// <param name="source">Either the start item itself or a collection to be recursively enumerated.</param>
	/// <param name="subSelector">Child-collection retrieval method. This action is called on every newly emitted element.</param>
	/// <param name="immediateLevelEnterMode">Adds found sub-children immediately after its parent-node instead appending it at the end of the current enumeration.</param>
	/// <returns>All enumerated child elements. It doesn't emit containers like lists, just the pure value-such elements or nodes.</returns>
	/// <exception cref="Exception"></exception>
	public static IEnumerable<T> EnumerateRecursive<T>(
		this IEnumerable<T> source,
		Func<T, IEnumerable<T>?> subSelector,
		bool immediateLevelEnterMode,
		ExceptionHandler<T>? subEnumeratorExceptionHandler = null
	) {
		// The whole source is copied in when enumeration starts. Nodes are removed once yielded,
		// so the list holds only pending items.
		LinkedList<T> list = new LinkedList<T>( source );
		try {
			LinkedListNode<T>? current = list.First;
			while ( current is not null ) {
				// Children are read before the parent is yielded, so subSelector runs for an item
				// even when the consumer stops right after receiving it. Cyclic structures never
				// terminate.
				IEnumerable<T>? subs = subSelector( current.Value );
				if ( subs is not null ) {
					LinkedListNode<T>? after = current;
					using IEnumerator<T> subsEnumerator = subs.GetEnumerator();
					Exception? ex;
					while ( subsEnumerator.TryMoveNext( out ex ) ) {
						// Immediate mode inserts children right after their parent, which gives
						// depth-first pre-order. Otherwise they are appended, which gives
						// breadth-first order.
						if ( immediateLevelEnterMode ) {
							after = list.AddAfter( after, subsEnumerator.Current );
						} else {
							list.AddLast( subsEnumerator.Current );
						}
					}
					// Children read before the failing MoveNext stay queued. Only MoveNext
					// failures reach the handler; exceptions from subSelector or GetEnumerator
					// propagate directly.
					if ( ex is not null ) {
						bool handled;
						if ( subEnumeratorExceptionHandler is not null ) {
							subEnumeratorExceptionHandler( current.Value, ex, out handled );
						} else {
							handled = false;
						}
						if ( !handled )
							throw new Exception( "Iterator-MoveNext failed and was not handled by subEnumeratorExceptionHandler!", ex );
					}
				}

				yield return current.Value;

				LinkedListNode<T>? next = current.Next;
				list.Remove( current );
				current = next;
			}
		} finally {
			// Also runs when the consumer disposes early, dropping the references to pending
			// items.
			list.Clear();
		}
	}

	#endregion RecursiveStuff

	#region BuildHierarchy ala .NET-Core-Struct

	public static List<HierarchicalData<TItem>> BuildHierarchy<TItem, TKey>(
		this IEnumerable<TItem> items,
		Func<TItem, TKey?> keyExtractor,
		Func<TItem, TKey?> parentKeyExtractor
	) where TKey : struct => BuildHierarchyStrict<TItem, TKey, HierarchicalData<TItem>>( items, keyExtractor, parentKeyExtractor, ( node, children ) => new HierarchicalData<TItem> { Node = node, Children = children } );

	public static List<TLevel> BuildHierarchyStrict<TItem, TKey, TLevel>(
		this IEnumerable<TItem> items,
		Func<TItem, TKey?> keyExtractor,
		Func<TItem, TKey?> parentKeyExtractor,
		Func<TItem, List<TLevel>, TLevel> levelCreator
	) where TKey : struct => BuildHierarchy( items, keyExtractor, parentKeyExtractor, ( node, children ) => levelCreator( node, (List<TLevel>)children ) );

	/// <summary>
	/// This struct version makes use of the strict Use of the <c>List</c> data type,
	/// which is used in, for instance, <c>HierarchicalData</c>.
	/// </summary>
	public static List<TLevel> BuildHierarchy<TItem, TKey, TLevel>(
		this IEnumerable<TItem> items,
		Func<TItem, TKey?> keyExtractor,
		Func<TItem, TKey?> parentKeyExtractor,
		Func<TItem, ICollection, TLevel> levelCreator
	) where TKey : struct {

		HierarchyContext<TItem, TKey, TLevel> context;
		context.keyExtractor = keyExtractor;
		context.levelCreator = levelCreator;
		// ToLookup accepts null keys. Items whose parent key is null therefore become the roots,
		// reached through CreateLevel(default) below.
		context.lookup = items.ToLookup( parentKeyExtractor );

		// Returns null, not an empty list, when there are no root items, including for empty
		// input.
		return CreateLevel( default, ref context )!;
		// The context is passed by ref so the local function captures nothing from the enclosing
		// method.
		List<TLevel>? CreateLevel( TKey? id, ref HierarchyContext<TItem, TKey, TLevel> context ) {
			TItem[] childrenItems = context.lookup[ id ].ToArray();

			// ✅ including id == null!!!
			if ( !childrenItems.Any() ) {
				// Leaves get null as their children, not an empty list; levelCreator must accept
				// that.
				return null;
			}

			List<TLevel> children = new( childrenItems.Length );
			foreach ( TItem childItem in childrenItems ) {
				// Two items with the same key both receive the same children. Items whose parent
				// key matches no reachable item's key are left out of the result.
				TKey? newId = context.keyExtractor( childItem );
				List<TLevel>? newChildren = CreateLevel( newId, ref context );

				TLevel newLevel = context.levelCreator( childItem, newChildren! );
				children.Add( newLevel );
			}
			return children;
		}
	}
	private struct HierarchyContext<TItem, TKey, TLevel> where TKey : struct {
		public ILookup<TKey?, TItem> lookup;
		public Func<TItem, TKey?> keyExtractor;
		public Func<TItem, ICollection, TLevel> levelCreator;
	}

	#endregion BuildHierarchy ala .NET-Core-Struct

	#region ConditionalWhere()

	public static IEnumerable<T> ConditionalWhere<T>( this IEnumerable<T> source, Func<T, bool>? filter ) {
		// A null filter returns the source instance itself, not a wrapper.
		if ( filter == null )
			return source;

		return source.Where( filter );
	}

	public static IEnumerable<T> ConditionalWhere<T>( this IEnumerable<T> source, bool condition, Func<T, bool> filter ) {
		if ( !condition )
			return source;

		return source.Where( filter );
	}

	#endregion ConditionalWhere()

	#region WhereNot()

	public static IEnumerable<T> WhereNot<T>( this IEnumerable<T> source, Func<T, bool> predicate ) => source.Where( item => !predicate( item ) );

	#endregion WhereNot()

	#region SafeCast<T>()

	[MethodImpl( MethodImplOptions.AggressiveInlining )]
	public static IEnumerable<T>? SafeCast<T>( this IEnumerable<T>? input ) => input;

	#endregion SafeCast()

	#region EmptyIfNull

	[MethodImpl( MethodImplOptions.AggressiveInlining )]
	public static IEnumerable<T> EmptyIfNull<T>( this IEnumerable<T>? source ) => source ?? [ ];

	#endregion EmptyIfNull

	#region NonNull()

	public static IEnumerable<string> NonNullOrEmpty( this IEnumerable<string?> source ) {
		foreach ( string? item in source ) {
			// Whitespace-only strings pass.
			if ( item is { Length: > 0 } ) {
				yield return item;
			}
		}
	}

	public static IEnumerable<T> NonNull<T>( this IEnumerable<T?> source ) where T : class {
		foreach ( T? item in source ) {
			if ( item is not null ) {
				yield return item;
			}
		}
	}

	public static IEnumerable<T> NonNull<T>( this IEnumerable<T?> source ) where T : struct {
		foreach ( T? item in source ) {
			if ( item.HasValue ) {
				yield return item.Value;
			}
		}
	}

	#endregion NonNull()
}
