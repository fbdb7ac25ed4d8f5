/*
 * Walks trees lazily, given a function from a node to its children or to its parent: Flatten and
 * FlattenAgile yield each node before its children, depth-first, and Parents walks up until null.
 */
using System.Collections.Immutable;

namespace Ralnonor.Licensing.Utilities.Collection;

public static class TreeUtil
{
  public static IEnumerable <T> Flatten <T> (T root, Func <T, IEnumerable <T>?> mutator)
  {
    if (root == null!)
      yield break;
    yield return root;
    IEnumerable <T>? mutated = mutator (root);
    // A default ImmutableArray can't be enumerated, so it is checked before the loop.
    if (mutated is ImmutableArray <T> immutableArray && immutableArray.IsDefaultOrEmpty)
      yield break;
    if (mutated == null)
      yield break;
    foreach (T next in mutated)
    foreach (T flatten in Flatten (next, mutator))
      yield return flatten;
  }

  public static IEnumerable<T2> FlattenAgile<T1, T2> (T1 root, Func<T1, IEnumerable<T2>?> mutator) where T1 : T2
  {
    if (root == null!)
      yield break;
    yield return root;
    IEnumerable<T2>? mutated = mutator (root);
    if (mutated == null)
      yield break;
    foreach (T2 next in mutated)
      if (next is T1 nextT)
        foreach (T2 flattenNext in FlattenAgile<T1, T2> (nextT, mutator))
          yield return flattenNext;
      else
        yield return next;
  }

  /// <summary>
  /// Starts from the node's parent, so the node itself is left out; e.g. for a→b→c, Parents(a)
  /// yields b then c.
  /// </summary>
  public static IEnumerable<T> Parents <T> (T node, Func<T, T> mutator)
    => node == null! ? Enumerable.Empty<T>() : ParentsWithSelf (mutator (node), mutator);

  public static IEnumerable<T> ParentsWithSelf <T> (T node, Func<T, T> mutator)
  {
    T next = node;
    while (next != null!)
    {
      yield return next;
      next = mutator (next);
    }
  }
}
