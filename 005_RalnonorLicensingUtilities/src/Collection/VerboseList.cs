/*
 * VerboseList wraps a read-only collection to give it element-wise equality, a hash code from
 * EqualsHelper and a pretty-printed ToString, while enumeration and Count pass straight through to
 * the wrapped collection.
 */
using System.Collections;

using Ralnonor.Licensing.Utilities.Common;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Collection;

public class VerboseList<T> : IReadOnlyCollection <T>
{
  private readonly IReadOnlyCollection<T> content;

  public VerboseList (IReadOnlyCollection<T> content) { this.content = content; }
  
  public VerboseList (params T [] content) { this.content = content; }

  protected bool Equals (VerboseList <T> other) => EqualsHelper.EqualCollection (content, other.content);

  IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
  
  public IEnumerator<T> GetEnumerator () => content.GetEnumerator ();

  public int Count => content.Count;

  public override bool Equals (object? obj)
  {
    if (ReferenceEquals (null, obj)) return false;
    if (ReferenceEquals (this, obj)) return true;
    // Equality needs the exact same runtime type, so a subclass never equals a plain VerboseList
    // with the same items.
    return obj.GetType () == GetType () && Equals ((VerboseList <T>) obj);
  }

  public override int GetHashCode () => Ralnonor.Licensing.Utilities.Common.EqualsHelper.GetHashCode <IReadOnlyCollection <T>> (content);

  public override string ToString () => content.ToStringPretty ();
}
