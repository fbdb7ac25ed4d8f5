/*
 * Holds a multiset as sorted (item, count) pairs, with one pair per distinct item. The pairs come
 * either from pairs whose counts are summed per item, or from raw items that are sorted and
 * run-length counted. Indexing and enumeration see only the distinct items, while Unwrap repeats
 * each item by its count. Equality and hashing go over the pair list, and the hash is computed
 * lazily and cached.
 */
using Utilities.Common;
using Utilities.Comparator.Equality;
using Utilities.Comparator.Ordering;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Utilities.Strings;

namespace Utilities.Collection;

public class ReadOnlyCountingList <T> : IReadOnlyList<T> , IComparable<ReadOnlyCountingList <T>>, IComparable {
    
    /// <summary>
    /// Computed on first use from Encoded, which is never replaced, so the cached hash stays valid.
    /// </summary>
    readonly Lazy<int> hashCode;

    public readonly IReadOnlyList<(T, int)> Encoded;

    
    private ReadOnlyCountingList(IReadOnlyList<(T,int)> encoded){
        Encoded = encoded;
        hashCode = new(() => EqualsHelper.GetHashCodeEnumerable(Encoded));
    }
    

    public static ReadOnlyCountingList<T> Create(IEnumerable<(T,int)> enumerable){
        // Pairs are merged per item and sorted by item; for example [(b,1),(a,2),(b,3)] becomes
        // [(a,2),(b,4)].
        return new ReadOnlyCountingList<T>(enumerable
            .GroupBy(i=>i.Item1)
            .OrderBy(g=>g.Key)
            .Select(g=> (g.Key,g.Select(i=>i.Item2).Sum()))
            .ToArray()
        );
    }
    public static ReadOnlyCountingList<T> CreateGroupped(IEnumerable<T> enumerable){
        var list = new List<(T,int)>();

        T lastKey = default!;
        int count = 0;
        // After sorting, equal items are adjacent, so one pass counts the runs; [c,a,c] yields
        // (a,1),(c,2).
        foreach (var item in enumerable.OrderBy(i=>i))
        {
            // The count==0 test keeps the default lastKey from being compared against the first
            // item.
            if (count==0 || !Equals(lastKey,item))
            {
                if (count!=0)
                    list.Add((lastKey,count));

                lastKey = item;
                count = 1;
            }else{

                count++;
            }
            
        }
        // The last run is never closed inside the loop, so it is flushed here; an empty input adds
        // nothing.
        if (count!=0)
                    list.Add((lastKey,count));
        return new ReadOnlyCountingList<T>(list);
    }

    public T this[int index] => Encoded[index].Item1;

    public int FindItem(T item){
        // A missing item gives 0, because OrDefault on an int count returns default.
        return OptionalUtil.FirstOptional(Encoded,e=>Equals(e.Item1,item)).Select(e=>e.Item2).OrDefault();
    }

    public int Count => Encoded.Count;
    /// <summary>
    /// Sums the counts; for (a,2),(c,1) this is 3, while Count is 2.
    /// </summary>
    public int ItemCount => Encoded.Select(e=>e.Item2).Sum();
    public int CompareTo(ReadOnlyCountingList <T> other){
        return OrderingHelper.OrderEnumerable(Encoded, other.Encoded, new Ordering<(T i, int count)>(
                (x,y)=>(x.i,-x.count).CompareTo((y.i,-y.count))

            ));
    }


    protected bool Equals(ReadOnlyCountingList <T> other)
    {
        // The hash shortcut applies only when both hashes are already computed, so equality never
        // forces computing one.
        if (hashCode.IsValueCreated && other.hashCode.IsValueCreated && hashCode.Value != other.hashCode.Value) return false;
        return EqualsHelper.EqualCollection(Encoded, other.Encoded);
    }
    public int CompareTo(object? obj){
        return CompareTo((ReadOnlyCountingList <T>) obj!);
    }
    public override bool Equals(object? obj){
        if (obj is null) return false;
        if (ReferenceEquals(this,obj)) return true;
        if (obj.GetType() != this.GetType()) return false;
        return Equals((ReadOnlyCountingList<T>)obj);
    }

    public override int GetHashCode()
    {
        return hashCode.Value;
    }

    public IEnumerable<T> Unwrap() => Encoded.SelectMany(e=>Enumerable.Repeat(e.Item1,e.Item2));

    public IEnumerator<T> GetEnumerator()=> Encoded.Select(e=>e.Item1).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    /// <summary>
    /// A count of 1 prints the bare item, and other counts print as item*count, such as a*2.
    /// </summary>
    public override string ToString() => Encoded.Select(e=>$"{e.Item1}{(e.Item2 == 1  ? "" : $"*{e.Item2}")}").ToStringEnumerable();

}

public static class ReadOnlyCountingListExtentions{

    public static ReadOnlyCountingList<T> ToCountingList<T>(this IEnumerable<T> enumerable)
        where T: IComparable => ReadOnlyCountingList<T>.CreateGroupped(enumerable);
    
    public static ReadOnlyCountingList<T> ToCountingListWithCount<T>(this IEnumerable<(T,int)> enumerable) => ReadOnlyCountingList<T>.Create(enumerable) ;

    public static ReadOnlyCountingList<TKey> ToReadOnlyCountingList<TKey,TElement>(this IEnumerable<IGrouping<TKey, TElement>> groupping) =>  groupping
            .Select(g=>(g.Key,g.Count()))
            .ToCountingListWithCount();
}
