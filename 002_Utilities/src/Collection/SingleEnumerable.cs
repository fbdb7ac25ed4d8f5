/*
 * Presents a single value as a sequence that yields it exactly once. Each GetEnumerator call
 * builds a fresh struct enumerator holding the item and a finished flag.
 */
using System.Collections;
using System.Collections.Generic;

namespace Utilities.Collection;

public readonly record struct SingleEnumerable<T>(T Item) : IEnumerable<T>
{
    /// <summary>
    /// Returning the struct as IEnumerator&lt;T&gt; boxes it, so later MoveNext calls change the
    /// flag on that one boxed copy.
    /// </summary>
    public IEnumerator<T> GetEnumerator() => new SingleEnumerator(Item);

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    private record struct SingleEnumerator(T Current) : IEnumerator<T>
    {
        private bool finished;

        public bool MoveNext()
        {
            if (finished) return false;
            finished = true;
            return true;
        }

        /// <summary>
        /// Clearing the flag lets the same item be yielded again.
        /// </summary>
        public void Reset() => finished = false;

        object? IEnumerator.Current => Current;

        public void Dispose()
        {
        }
    }
}
