/*
 * Extends lists with key-based sorting, a delegate ForEach, replacement of the first matching
 * element and an in-place shuffle. The UpdateValue overloads without a predicate match each
 * element by Equals against the new value and hand that test to the predicate overloads. Those
 * write the value into the first element the test accepts and return whether any element matched.
 */
namespace System.Collections.Generic
{
	using System;

    public static class ListExtensionsClient
    {
        public static void Sort<TSource, TResult>(this List<TSource> source, Func<TSource, TResult> GetFunc)
        {
            Comparer<TResult> GetComparer = Comparer<TResult>.Default;
            // The key function runs twice per comparison, and List.Sort is not stable, so elements
            // with equal keys may change order.
            source.Sort(delegate(TSource x, TSource y) { return GetComparer.Compare(GetFunc(x), GetFunc(y)); });
        }

        public static void SortReverse<TSource, TResult>(this List<TSource> source, Func<TSource, TResult> GetFunc)
        {
            Comparer<TResult> GetComparer = Comparer<TResult>.Default;
            // Swapping x and y gives descending order, with the largest key first.
            source.Sort(delegate(TSource x, TSource y) { return GetComparer.Compare(GetFunc(y), GetFunc(x)); });
        }

        /// <summary>
        /// A receiver typed as List&lt;T&gt; binds to List's own ForEach method, so this extension
        /// serves other IList implementations.
        /// </summary>
        public static void ForEach<TSource>(this IList<TSource> source, Action<TSource> action)
        {
            if (action == null)
                throw new ArgumentNullException();

            foreach (TSource item in source)
            {
                action(item);
            }
        }

        public static bool UpdateValue<TSource>(this List<TSource> source, TSource value)
        {
            // A null element makes each.Equals throw NullReferenceException when the scan reaches
            // it.
            return source.UpdateValue(value, (TSource each) => each.Equals(value));
        }
        public static bool UpdateValue<TSource>(this List<TSource> source, TSource value, Predicate<TSource> match)
        {
            bool Result = false;

            if (match == null)
                throw new ArgumentNullException();

            int Index = source.FindIndex(match);
            if (Index >= 0)
            {
                source[Index] = value;
                Result = true;
            }

            return Result;
        }

        public static bool UpdateValue<TSource>(this IList<TSource> source, TSource value)
        {
            return source.UpdateValue(value, (TSource each) => each.Equals(value));
        }

        public static bool UpdateValue<TSource>(this IList<TSource> source, TSource value, Predicate<TSource> match)
        {
            bool Result = false;

            if (match == null)
                throw new ArgumentNullException();

            int Index = 0;
            // If nothing matches, the loop ends with Index equal to Count and the list is left
            // unchanged.
            for (; Index < source.Count; ++Index)
            {
                if (match(source[Index]))
                {
                    break;
                }
            }

            if (Index < source.Count)
            {
                source[Index] = value;
                Result = true;
            }

            return Result;
        }

        /// <summary>
        /// Knuth (Fisher-Yates) shuffle
        /// </summary>
        public static void Shuffle<T>(this List<T> list, ref Random randomPicker)
        {
            int random;
            T item;

            // Each pass swaps a random slot from 0 to i - 1 into position i - 1; with three items,
            // i = 3 fills slot 2 from slots 0-2 and i = 2 fills slot 1 from slots 0-1. A list with
            // fewer than two items is left as it is.
            for (int i = list.Count; i > 1; i--)
            {
                random = randomPicker.Next(i);
                item = list[random];
                list[random] = list[i - 1];
                list[i - 1] = item;
            }
        }
    }
}
