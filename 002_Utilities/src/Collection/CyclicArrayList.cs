/*
 * A ring buffer of fixed capacity that keeps the latest items: once full, Store overwrites the
 * oldest slot, and index 0 reads the most recent item, index 1 the one before it, and so on up to
 * Count - 1.
 */
using Utilities.Strings;

namespace Utilities.Collection;

public class CyclicArrayList<T> : IReadOnlyList<T>
{
    private readonly T[] content;
    private int ptr;
    private int size;

    public CyclicArrayList(int size) => content = new T[size];

    public T this[int index] => Get(index);

    public void Store(T item)
    {
        content[ptr++] = item;
        if (ptr == content.Length) ptr = 0;

        if (size < content.Length) size++;
    }

    private T Get(int index)
    {
        if (index < 0 || index >= size)
        {
            throw new ArgumentOutOfRangeException(nameof(index), index, "");
        }

        // Walks back from the slot before ptr; with capacity 3, after storing a, b, c, d ptr is 1,
        // so index 0 reads slot 0 (d) and index 2 reads slot 1 (b).
        return content[(content.Length + ptr - 1 - index) % content.Length];
    }

    public IEnumerator<T> GetEnumerator() => Enumerable.Range(0, size).Select(i => this[i]).GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    public int Count => size;

    public override string ToString()
    {
        return StringUtil.ToStringEnumerable(this);
    }
}
