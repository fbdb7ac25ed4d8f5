/*
 * Wraps a read-only collection so that equality and hashing go through EqualsHelper on the
 * contents, and ToString goes through ToStringPretty. Enumeration and Count pass straight to the
 * wrapped collection.
 */
using System.Collections;
using System.Collections.Generic;
using Utilities.Comparator.Equality;
using Utilities.Strings;

namespace Utilities.Collection;

public class VerboseList<T> : IReadOnlyCollection<T>
{
    private readonly IReadOnlyCollection<T> content;
    public VerboseList(IReadOnlyCollection<T> content) => this.content = content;

    /// <summary>
    /// When a caller passes an existing array, it is stored as is, so later changes to that array
    /// show through this list.
    /// </summary>
    public VerboseList(params T[] content) => this.content = content;

    protected bool Equals(VerboseList<T> other) => EqualsHelper.EqualCollection(content, other.content);

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    
    public IEnumerator<T> GetEnumerator() => content.GetEnumerator();

    public int Count => content.Count;

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        // The types must match exactly, so a derived instance never equals a base instance.
        if (obj.GetType() != GetType()) return false;
        return Equals((VerboseList<T>)obj);
    }

    public override int GetHashCode() => EqualsHelper.GetHashCode(content);

    public override string? ToString() => content.ToStringPretty();
}
