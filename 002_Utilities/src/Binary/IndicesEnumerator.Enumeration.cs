namespace Utilities.Binary;

public readonly partial struct IndicesEnumerator<T>
{
    /// <summary>
    /// Tries the rightmost position first, like an odometer; the callback advances the positions of
    /// the range it is given and returns false when the position at index cannot move further.
    /// </summary>
    public bool MoveNext()
    {
        for (var index = Current.Length - 1; index >= 0; index--)
        {
            if (Process(index.., index))
                return true;
        }
        return false;
    }

    /// <summary>
    /// The callback is called with no index to set Current before the first combination.
    /// </summary>
    public void Reset() => Process(.., null);
}
