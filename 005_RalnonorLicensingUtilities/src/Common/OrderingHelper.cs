/*
 * Ordering counterpart of EqualsHelper. Static methods return a sign-style comparison for single
 * values, sequences, collections and tuples, and a chainable object compares several keys
 * lexicographically. Typed overloads try SmartComparers<T>.Comparer before the shared
 * DynamicOrdering comparer. A chain starts in the equal state from Create(). The first nonzero
 * comparison moves it to a fixed less or greater state that ignores every later key, so Result is
 * -1, 0 or 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Ralnonor.Licensing.Utilities.Common.Ordering;

namespace Ralnonor.Licensing.Utilities.Common;

public abstract class OrderingHelper
{
    /// <summary>
    /// Fallback comparer for untyped values and for types with no SmartComparers comparer.
    /// </summary>
    private static readonly IComparer dynamicComparer = DynamicOrdering.Default;

    protected OrderingHelper()
    {
    }

    public abstract int Result { get; }

    public static OrderingHelper Create()
    {
        return EqualOrderingHelper.Instance;
    }

    public static int Order(object obj1, object? obj2)
    {
        return dynamicComparer.Compare(obj1, obj2);
    }

    public static int Order<T>(T obj1, T? obj2, IComparer<T>? ordering = null)
    {
        if (ordering == null)
        {
            ordering = SmartComparers<T>.Comparer;
        }
        if (ordering != null)
        {
            return ordering.Compare(obj1, obj2);
        }
        return dynamicComparer.Compare(obj1, obj2);
    }

    public abstract OrderingHelper Compare<T>(T obj1, T? obj2, IComparer<T>? ordering = null);

    /// <summary>
    /// Lexicographic comparison: the first unequal pair of items decides. If one sequence ends
    /// first it is the smaller, so [1,2] orders before [1,2,0] with -1.
    /// </summary>
    public static int OrderEnumerable(IEnumerable? obj1, IEnumerable? obj2, IComparer? orderingComparer = null)
    {
        if (orderingComparer == null)
        {
            orderingComparer = dynamicComparer;
        }
        IEnumerator enumerator1 = obj1!.GetEnumerator();
        IEnumerator enumerator2 = obj2!.GetEnumerator();
        using IDisposable disposable = enumerator1 as IDisposable, disposable2 = enumerator2 as IDisposable;
        int result;
        do
        {
            bool hasFirst = enumerator1.MoveNext();
            bool hasSecond = enumerator2.MoveNext();
            if (!hasFirst && !hasSecond)
            {
                return 0;
            }
            if (!hasFirst)
            {
                return -1;
            }
            if (!hasSecond)
            {
                return 1;
            }
            result = orderingComparer.Compare(enumerator1.Current, enumerator2.Current);
        }
        while (result == 0);
        return result;
    }

    /// <summary>
    /// Nulls sort first. Collections are ordered by count before content, so [9] orders before
    /// [1,1] even though 9 &gt; 1.
    /// </summary>
    public static int OrderCollection<T>(IReadOnlyCollection<T>? obj1, IReadOnlyCollection<T>? obj2, IComparer<T>? orderingComparer = null)
    {
        if (obj1 == null && obj2 == null)
        {
            return 0;
        }
        if (obj1 == null)
        {
            return -1;
        }
        if (obj2 == null)
        {
            return 1;
        }
        int result = obj1.Count.CompareTo(obj2.Count);
        if (result != 0)
        {
            return result;
        }
        return OrderEnumerable(obj1, obj2, orderingComparer);
    }

    /// <summary>
    /// Nulls sort first. The walk is then the same lexicographic one as the non-generic overload,
    /// using a typed comparer when one is found.
    /// </summary>
    public static int OrderEnumerable<T>(IEnumerable<T>? obj1, IEnumerable<T>? obj2, IComparer<T>? orderingComparer = null)
    {
        if (obj1 == null && obj2 == null)
        {
            return 0;
        }
        if (obj1 == null)
        {
            return -1;
        }
        if (obj2 == null)
        {
            return 1;
        }
        if (orderingComparer == null)
        {
            orderingComparer = SmartComparers<T>.Comparer;
        }
        if (orderingComparer == null)
        {
            return OrderEnumerable((IEnumerable)obj1, (IEnumerable)obj2, null);
        }
        using (IEnumerator<T> enumerator1 = obj1.GetEnumerator())
        {
            using IEnumerator<T> enumerator2 = obj2.GetEnumerator();
            int result;
            do
            {
                bool hasFirst = enumerator1.MoveNext();
                bool hasSecond = enumerator2.MoveNext();
                if (!hasFirst && !hasSecond)
                {
                    return 0;
                }
                if (!hasFirst)
                {
                    return -1;
                }
                if (!hasSecond)
                {
                    return 1;
                }
                result = orderingComparer.Compare(enumerator1.Current, enumerator2.Current);
            }
            while (result == 0);
            return result;
        }
    }

    /// <summary>
    /// Tuples of different length are ordered by length alone. Tuples of equal length are compared
    /// position by position until one position differs.
    /// </summary>
    public static int Order(ITuple obj1, ITuple obj2, IComparer? orderingComparer = null)
    {
        if (orderingComparer == null)
        {
            orderingComparer = dynamicComparer;
        }
        int result = obj1.Length.CompareTo(obj2.Length);
        if (result != 0)
        {
            return result;
        }
        for (int i = 0; i < obj1.Length; i++)
        {
            int itemResult = orderingComparer.Compare(obj1[i], obj2[i]);
            if (itemResult != 0)
            {
                return itemResult;
            }
        }
        return 0;
    }

    /// <summary>
    /// The only state that runs comparisons. Process maps the sign of each result to the next
    /// state.
    /// </summary>
    private class EqualOrderingHelper : OrderingHelper
    {
        public static readonly OrderingHelper Instance = new EqualOrderingHelper();

        public override int Result => 0;

        public override OrderingHelper Compare<T>(T obj1, T obj2, IComparer<T>? ordering = null)
        {
            return Process(Order(obj1, obj2, ordering));
        }

        private OrderingHelper Process(int result)
        {
            OrderingHelper next;
            if (result > 0)
            {
                next = GreaterOrderingHelper.Instance;
            }
            else if (result < 0)
            {
                next = LessOrderingHelper.Instance;
            }
            else
            {
                next = this;
            }
            return next;
        }
    }

    /// <summary>
    /// Terminal state: an earlier key already decided "less", so later pairs are not evaluated.
    /// </summary>
    private class LessOrderingHelper : OrderingHelper
    {
        public static readonly OrderingHelper Instance = new LessOrderingHelper();

        public override int Result => -1;

        public override OrderingHelper Compare<T>(T obj1, T obj2, IComparer<T>? ordering = null)
        {
            return this;
        }
    }

    /// <summary>
    /// Terminal state for "greater", working the same way.
    /// </summary>
    private class GreaterOrderingHelper : OrderingHelper
    {
        public static readonly OrderingHelper Instance = new GreaterOrderingHelper();

        public override int Result => 1;

        public override OrderingHelper Compare<T>(T obj1, T obj2, IComparer<T>? ordering = null)
        {
            return this;
        }
    }
}
