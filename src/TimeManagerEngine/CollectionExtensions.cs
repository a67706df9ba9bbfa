/*
 * Sequence helpers used across the game. Do runs an action on each element. SortBy orders the
 * elements by a "less than" test, keeping equal ones in their order, ascending unless descending
 * is set. RandomElement picks one element of a list at random.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine
{
	public static class CollectionExtensions
	{
		public static void Do<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (T item in source)
			{
				action(item);
			}
		}

		public static IEnumerable<T> SortBy<T>(this IEnumerable<T> source, Func<T, T, bool> lessThan, bool descending = false)
		{
			Comparer<T> comparer = Comparer<T>.Create((a, b) => lessThan(a, b) ? -1 : (lessThan(b, a) ? 1 : 0));
			return descending ? source.OrderByDescending(a => a, comparer) : source.OrderBy(a => a, comparer);
		}

		public static T RandomElement<T>(this IList<T> list)
		{
			return list[UnityEngine.Random.Range(0, list.Count)];
		}
	}
}
