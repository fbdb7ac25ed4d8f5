/*
 * Orders values as negative, zero or positive, both through static helpers and through a chainable
 * tie-breaker. The chain starts at a shared equal-state singleton. Each Compare call on it runs
 * Order and moves to a greater or less singleton at the first non-zero result, after which later
 * keys are skipped and Result stays at 1 or -1. When no comparer is given, the static helpers fall
 * back to a baseline generic comparer and then to a dynamic non-generic one.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using Utilities.Comparator.Ordering;

namespace Utilities.Common;

public abstract class OrderingHelper
{
    /// <summary>
    /// Every chain begins at the same stateless equal instance, so creating one allocates nothing.
    /// </summary>
    public static OrderingHelper Create() => EqualOrderingHelper.Instance;

    public abstract OrderingHelper Compare<T>(T obj1, T obj2, IComparer<T>? ordering = null);

    public abstract int Result { get; }

    private static readonly IComparer dynamicComparer = DynamicOrdering.Default;

    private class EqualOrderingHelper : OrderingHelper
    {
        public static readonly OrderingHelper Instance = new EqualOrderingHelper();

        public override OrderingHelper Compare<T>(T obj1, T obj2, IComparer<T>? ordering = null) =>
            Process(Order(obj1, obj2, ordering));

        /// <summary>
        /// Maps the raw comparer result onto a state. Compare(3, 5) gives a negative value and
        /// returns the less singleton, while 0 keeps this equal instance so the next key is
        /// consulted.
        /// </summary>
        private OrderingHelper Process(int result) =>
            result switch
            {
                > 0 => GreaterOrderingHelper.Instance,
                < 0 => LessOrderingHelper.Instance,
                _   => this
            };

        public override int Result => 0;
    }

    private class GreaterOrderingHelper : OrderingHelper
    {
        public static readonly OrderingHelper Instance = new GreaterOrderingHelper();

        /// <summary>
        /// Once an earlier key has decided the order, later keys are not compared at all.
        /// </summary>
        public override OrderingHelper Compare<T>(T obj1, T obj2, IComparer<T>? ordering = null) => this;

        public override int Result => 1;
    }

    private class LessOrderingHelper : OrderingHelper
    {
        public static readonly OrderingHelper Instance = new LessOrderingHelper();
        public override OrderingHelper Compare<T>(T obj1, T obj2, IComparer<T>? ordering = null) => this;

        public override int Result => -1;
    }

    public static int Order(object obj1, object obj2) => dynamicComparer.Compare(obj1, obj2);

    /// <summary>
    /// A given comparer wins. Otherwise BaselineComparer&lt;T&gt;.Comparer is used, and only when
    /// that is null does the dynamic comparer handle the boxed values.
    /// </summary>
    public static int Order<T>(T obj1, T obj2, IComparer<T>? ordering = null)
    {
        ordering ??= Utilities.Comparator.Equality.BaselineComparer<T>.Comparer;
        if (ordering != null)
        {
            return ordering.Compare(obj1, obj2);
        }

        return dynamicComparer.Compare(obj1, obj2);
    }

    public static int OrderEnumerable(IEnumerable obj1, IEnumerable obj2, IComparer? orderingComparer = null)
    {
        orderingComparer ??= dynamicComparer;

        IEnumerator enumerator1 = obj1.GetEnumerator();
        IEnumerator enumerator2 = obj2.GetEnumerator();
        using IDisposable? disposable1 = enumerator1 as IDisposable, disposable2 = enumerator2 as IDisposable;

        // Lexicographic walk: the first differing element decides, and a sequence that runs out
        // first is the smaller, so [1, 2] against [1, 2, 3] returns -1.
        while (true)
        {
            bool hasNext1 = enumerator1.MoveNext();
            bool hasNext2 = enumerator2.MoveNext();
            if (!hasNext1 && !hasNext2)
            {
                return 0;
            }

            if (!hasNext1)
            {
                return -1;
            }

            if (!hasNext2)
            {
                return 1;
            }

            int result = orderingComparer.Compare(enumerator1.Current, enumerator2.Current);
            if (result != 0)
            {
                return result;
            }
        }
    }

    public static int OrderCollection<T>(
        IReadOnlyCollection<T>? obj1,
        IReadOnlyCollection<T>? obj2,
        IComparer<T>? orderingComparer = null)
    {
        // Null sorts before any collection, including an empty one.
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

        // Counts are compared before any element, so here [9] orders before [1, 2], although
        // OrderEnumerable would put [1, 2] first.
        int result = obj1.Count.CompareTo(obj2.Count);
        if (result != 0) return result;

        return OrderEnumerable(obj1, obj2, orderingComparer);
    }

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

        orderingComparer ??= Utilities.Comparator.Equality.BaselineComparer<T>.Comparer;

        // With no generic comparer at all, the non-generic overload is used, which boxes
        // value-type elements for the dynamic comparer.
        if (orderingComparer == null)
        {
            return OrderEnumerable((IEnumerable) obj1, (IEnumerable) obj2);
        }

        using var enumerator1 = obj1.GetEnumerator();
        using var enumerator2 = obj2.GetEnumerator();
        while (true)
        {
            bool hasNext1 = enumerator1.MoveNext();
            bool hasNext2 = enumerator2.MoveNext();
            if (!hasNext1 && !hasNext2)
            {
                return 0;
            }

            if (!hasNext1)
            {
                return -1;
            }

            if (!hasNext2)
            {
                return 1;
            }

            int result = orderingComparer.Compare(enumerator1.Current, enumerator2.Current);
            if (result != 0)
            {
                return result;
            }
        }
    }

    public static int Order(ITuple obj1, ITuple obj2, IComparer? orderingComparer = null)
    {
        orderingComparer ??= dynamicComparer;

        // A longer tuple orders after a shorter one whatever its items; tuples of equal length are
        // then compared item by item.
        int result = obj1.Length.CompareTo(obj2.Length);
        if (result != 0) return result;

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
}
