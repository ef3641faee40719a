using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Numerics;
using System.Threading;
using SolriNix.FrameworkExtensions;
using SolriNix.FrameworkExtensions.GenericCollections;

namespace SolriNix.FrameworkExtensions
{
	/// <summary>
	/// Query helpers; only GetRanges, GetMissingIDs, RetrieveAllIdsByOptimizedChunks and
	/// ExecuteNullableScalar execute anything, the rest only compose expressions.
	/// </summary>
	public static class QueryableExtensions
	{
		private sealed class IdInfo<T> where T : struct, INumber<T>
		{
			public T Id { get; set; }

			public int MissingNeighbor { get; set; }
		}

		public static IEnumerable<RangeInfo<int>> GetRanges<T>(this IQueryable<T> source, Expression<Func<T, int>> keySelector)
		{
			// The key is selected once per row, so a provider can translate it.
			// Keys at zero or below are dropped and the rest sorted ascending, so the aggregator
			// sees increasing ids and the step functions i + 1 and i - 1 decide which ids are
			// adjacent.
			var query = from id in source.Select(keySelector)
						where id > 0
						orderby id
						select new IdInfo<int> { Id = id, MissingNeighbor = 0 };

			foreach (var range in query
				.Aggregate(new RangeAggregatorExtended<int, IdInfo<int>>(true), (a, id) => a.AddNext(id.Id, id, i => i + 1, i => i - 1), r => r.Ranges))
			{
				yield return range;
			}
		}

		public static IEnumerable<RangeInfo<long>> GetRanges<T>(this IQueryable<T> source, Expression<Func<T, long>> keySelector)
		{
			var query = from id in source.Select(keySelector)
						where id > 0
						orderby id
						select new IdInfo<long> { Id = id, MissingNeighbor = 0 };

			foreach (var range in query
				.Aggregate(new RangeAggregatorExtended<long, IdInfo<long>>(true), (a, id) => a.AddNext(id.Id, id, i => i + 1, i => i - 1), r => r.Ranges))
			{
				yield return range;
			}
		}

		/// <summary>
		/// Gaps are computed only from the positive-key ranges that GetRanges returns.
		/// </summary>
		public static IEnumerable<RangeInfo<int>> GetMissingIDs<T>(this IQueryable<T> source, Expression<Func<T, int>> keySelector)
		{
			var ranges = source.GetRanges(keySelector);
			return RangeInfo.GetMissing(ranges);
		}

		public static IEnumerable<RangeInfo<long>> GetMissingIDs<T>(this IQueryable<T> source, Expression<Func<T, long>> keySelector)
		{
			var ranges = source.GetRanges(keySelector);
			return RangeInfo.GetMissing(ranges);
		}

		/// <summary>
		/// Crude function returning a list of all valid IDS.
		/// </summary>
		public static List<TKey> RetrieveAllIdsByOptimizedChunks<TEntity, TKey>( this IQueryable<TEntity> query, Expression<Func<TEntity, TKey>> keySelector)
		{
			return query.RetrieveAllIdsByOptimizedChunks(keySelector, CancellationToken.None);
		}

		/// <summary>
		/// Crude function returning a list of all valid IDS.
		/// </summary>
		public static List<TKey> RetrieveAllIdsByOptimizedChunks<TEntity, TKey>( this IQueryable<TEntity> query, Expression<Func<TEntity, TKey>> keySelector, CancellationToken cancellationToken )
		{
			// The key projection comes first, so chunked retrieval runs over the key query alone.
			var targetIds = query.Select(keySelector);
			return targetIds.RetrieveAllByOptimizedChunks(cancellationToken);
		}

		public static T? SingleOrNull<T>(this IQueryable<T> source)
		   where T : struct
		{
			// Lifting to T? makes an empty result come back as null rather than default(T), e.g. 0
			// for int; more than one element still throws.
			return source.Cast<T?>().SingleOrDefault();  // Cast<T?>() is for "reforming" a potentially anonymous type
		}

		/// <summary>
		/// Apply a where filter only if the filter expression is not null.
		/// </summary>
		public static IQueryable<T> ConditionalWhere<T>(this IQueryable<T> source, Expression<Func<T, bool>> filter)
		{
			// A null filter leaves the query unchanged.
			return source.ConditionalWhere(filter != null, filter);
		}

		/// <summary>
		/// Apply a where filter only if a condition is true.
		/// </summary>
		public static IQueryable<T> ConditionalWhere<T>(this IQueryable<T> source, bool condition, Expression<Func<T, bool>> filter)
		{
			return condition ? source.Where(filter) : source;
		}

		/// <summary>
		/// Executes the passed command sort of expecting a nullable scalar result.
		/// </summary>
		public static T? ExecuteNullableScalar<T>(this IDbCommand command)
		   where T : struct
		{
			var result = command.ExecuteScalar();
			// No row gives null and a database NULL gives DBNull.Value; both map to null.
			if ((result != null) && (result != DBNull.Value))
			{
				// This is an unboxing cast, so T must match the boxed type exactly; a long result
				// read as int throws InvalidCastException.
				return (T)result;
			}
			return null;
		}

		public static IQueryable<GroupCount<TKey>> GetGroupCount<TSource, TKey>(this IQueryable<TSource> source, Expression<Func<TSource, TKey>> keySelector)
		{
			var intermediateQuery = source.GroupBy(keySelector);
			// Yields one row per distinct key with the number of elements in that group.
			return intermediateQuery.Select(g => new GroupCount<TKey> { Key = g.Key, Count = g.Count() });
		}

		public static IQueryable<GroupCount<TKey>> GetGroupCount<TSource, TKey>(this IQueryable<IGrouping<TKey, TSource>> source)
		{
			return source.Select(g => new GroupCount<TKey> { Key = g.Key, Count = g.Count() });
		}

		public static IOrderedQueryable<T> OrderBySelf<T>(this IQueryable<T> source)
		{
			return source.OrderBy(x => x);
		}

		public static IOrderedQueryable<GroupCount<TKey>> OrderByKey<TKey>(this IQueryable<GroupCount<TKey>> source)
		{
			return source.OrderBy(g => g.Key);
		}

		public static IOrderedQueryable<GroupCount<TKey>> OrderByCount<TKey>(this IQueryable<GroupCount<TKey>> source)
		{
			return source.OrderBy(g => g.Count);
		}

		public static IOrderedQueryable<TElement> SmartOrderBy<TElement, TKey>(this IQueryable<TElement> query, Expression<Func<TElement, TKey>> keySelector, ListSortDirection direction = ListSortDirection.Ascending)
		{
			// Try to apply additional orderBy only if we've already an ordered query (from previous orderBy)
			var isAlreadyOrdered = query.Expression is MethodCallExpression outerMethodCallExpression &&
				outerMethodCallExpression.Method.DeclaringType == typeof(Queryable) &&
				(outerMethodCallExpression.Method.Name.StartsWith(nameof(Queryable.OrderBy)) || outerMethodCallExpression.Method.Name.StartsWith("ThenBy"));

			// The interface type alone does not prove a sort was applied, so the outer call must
			// also be OrderBy, OrderByDescending, ThenBy or ThenByDescending; StartsWith covers
			// the descending forms. Otherwise the key becomes the primary sort.
			if (query is IOrderedQueryable<TElement> orderedQuery && isAlreadyOrdered)
			{
				return direction switch
				{
					ListSortDirection.Ascending => orderedQuery.ThenBy(keySelector),
					_ => orderedQuery.ThenByDescending(keySelector),
				};
			}

			return direction switch
			{
				ListSortDirection.Ascending => query.OrderBy(keySelector),
				_ => query.OrderByDescending(keySelector),
			};
		}

		public static IOrderedQueryable<TElement> SmartOrderByDescending<TElement, TKey>(this IQueryable<TElement> query, Expression<Func<TElement, TKey>> keySelector)
		{
			return query.SmartOrderBy(keySelector, ListSortDirection.Descending);
		}
	}
}
