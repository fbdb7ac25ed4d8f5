/*
 * Holds one mutable Item inside a reference object, so a dictionary entry can be changed in place.
 * Equality compares the held items.
 */
namespace Ralnonor.Licensing.Utilities.Common;

public class Container<T>
{
    public T Item;

    /// <summary>
    /// Returns the container stored under key. When the key is absent, it first stores a new
    /// container with a default Item, so later calls with that key share it.
    /// </summary>
    public static Container<T> GetOrAdd<TKey>(IDictionary<TKey, Container<T>> dictionary, TKey key)
    {
        if (!dictionary.TryGetValue(key, out var container))
        {
            dictionary[key] = container = new();
        }
        return container;
    }
    protected bool Equals(Container<T> other)
    {
        return EqualityComparer<T>.Default.Equals(Item, other.Item);
    }

    public override bool Equals(object obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((Container<T>)obj);
    }

    /// <summary>
    /// Every container hashes to 0, which keeps the hash consistent with Equals even after Item
    /// changes.
    /// </summary>
    public override int GetHashCode()
    {
        return 0;
    }

    public override string ToString()
    {
        return Item.ToString();
    }
}
