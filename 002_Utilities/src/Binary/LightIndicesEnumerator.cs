/*
 * Steps a span of indices through successive states, letting a caller-supplied delegate perform
 * each change at a given position and report whether it succeeded. LowestIndexUpdated doubles as a
 * state code: -1 before the first step, -2 when finished, -3 - i for a position i already advanced
 * by Skip but not yet reported, and otherwise the position the last MoveNext advanced.
 */
using Utilities.Strings;
using System.Numerics;

namespace Utilities.Binary;

public ref struct LightIndicesEnumerator<T> where T : struct, INumber<T>
{
    public readonly Span<T> Current { get; }
    public readonly Span<T> Counts { get; }

    public int LowestIndexUpdated { get; private set; }
    public readonly UpdateIndexDelegate UpdateIndexLambda { get; }

    public LightIndicesEnumerator(
        Span<T> current,
        Span<T> counts,
        UpdateIndexDelegate updateIndexLambda)
    {
        this.LowestIndexUpdated = 0;
        this.Current = current;
        this.Counts = counts;
        this.UpdateIndexLambda = updateIndexLambda;

        Reset();
    }

    public bool MoveNext()
    {
        if (Current.IsEmpty)
            return false;
        // A pending Skip result: -4 decodes to position 1, which is reported without calling the
        // delegate again.
        if (LowestIndexUpdated < -2)
        {
            LowestIndexUpdated = -3 - LowestIndexUpdated;
            return true;
        }
        if (LowestIndexUpdated == -2)
            return false;
        // The first step calls the delegate with -1 and then reports position 0 as updated.
        if (LowestIndexUpdated == -1)
        {
            if (!UpdateIndex(-1))
                return false;
            LowestIndexUpdated = 0;
            return true;
        }
        // Tries positions from the last to the first and stops at the first one the delegate
        // accepts.
        for (int index = Current.Length - 1; index >= 0; index--)
        {
            if (!UpdateIndex(index))
                continue;
            LowestIndexUpdated = index;
            return true;
        }
        return false;
    }

    public void Skip(int index)
    {
        if (LowestIndexUpdated <= -2)
            return;
        // Searches downward from index as MoveNext does; if no position accepts, the enumerator is
        // marked finished.
        for (int i = index; i >= 0; i--)
        {
            if (!UpdateIndex(i))
                continue;
            LowestIndexUpdated = -3 - i;
            return;
        }
        LowestIndexUpdated = -2;
    }

    public void Reset() => LowestIndexUpdated = -1;
    public Span<T> Span => Current;
    private bool UpdateIndex(int index) => UpdateIndexLambda(this, index);
    public override string ToString() =>
        ToStringHelper.Create(nameof(LightIndicesEnumerator<T>))
        .AddValue(Current)
        .Add(LowestIndexUpdated, nameof(LowestIndexUpdated))
        .ToString();

    public delegate bool UpdateIndexDelegate(
        in LightIndicesEnumerator<T> enumerator,
        int index);
}
