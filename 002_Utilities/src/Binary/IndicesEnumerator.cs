/*
 * Holds an index array, a bound Count and a caller-supplied ProcessDelegate; Process hands the
 * enumerator by readonly reference, plus a range and an optional position, to that delegate, whose
 * answer becomes the result.
 */
using System.Collections;
using System.Numerics;

namespace Utilities.Binary;

public readonly partial struct IndicesEnumerator<T> : IEnumerator<T[]> where T : struct, INumber<T>
{
    public T[] Current { get; }
    public T Count { get; }
    public ProcessDelegate ProcessLambda { get; }

    public IndicesEnumerator(
        T[] current,
        T count,
        ProcessDelegate processLambda)
    {
        this.Current = current;
        this.Count = count;
        this.ProcessLambda = processLambda;

        Reset();
    }

    /// <summary>
    /// Views the same array as Current, so writes through it change Current.
    /// </summary>
    public Span<T> Span => Current;
    object? IEnumerator.Current => Current;

    private bool Process(Range range, int? index = null) =>
        ProcessLambda(in this, range, index);

    public void Dispose()
    {
    }

    public delegate bool ProcessDelegate(
        in IndicesEnumerator<T> enumerator,
        Range range,
        int? index);
}
