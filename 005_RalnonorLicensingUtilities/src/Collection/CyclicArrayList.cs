/*
 * A fixed-capacity ring buffer: Store writes at ptr and wraps it to zero, overwriting the oldest
 * entry once full, while size grows only up to capacity. Reads are newest-first.
 */
using System.Diagnostics.CodeAnalysis;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Collection
{
    /// <summary>
    /// ArrayList、IListには要素削除が伴いクリティカルに不向きであるため、
    /// バックログと呼ばれる用途をサポートする安価な構造を提供する。
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    public class CyclicArrayList<T> : IReadOnlyList<T>
    {
        private readonly T[] content;

        private int ptr;

        private int size;

        public CyclicArrayList(int size)
        {
            content = new T[size];
        }

        public T this[int index] => Get(index);

        public void Store(T item)
        {
            content[ptr] = item;
            ptr++;
            if (ptr == content.Length) ptr = 0;
            if (size < content.Length) size++;
        }

        private T Get(int index)
        {
            if (index < 0 || index >= size) throw new ArgumentOutOfRangeException(nameof(index), index, "");

            // Adding Length keeps the operand non-negative; with capacity 4, after storing A to E
            // the array is E,B,C,D with ptr 1, so index 0 maps to slot 0 (E) and index 3 to slot 1
            // (B).
            return content[(content.Length + ptr - 1 - index) % content.Length];
        }

        public IEnumerator<T> GetEnumerator() => Enumerable.Range(0, size).Select(i => this[i]).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        public int Count => size;

        public override string ToString() => this.ToStringEnumerable();
    }
}
