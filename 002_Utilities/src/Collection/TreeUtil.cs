/*
 * Walks tree-shaped data through a caller-supplied function. Flatten and FlattenAgile yield a root
 * and then its descendants depth-first, each node before its children. Parents and ParentsWithSelf
 * instead follow a parent link upward until it returns null.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Utilities.Collection;

public static class TreeUtil
{
    public static IEnumerable<T> Flatten<T>(T root, Func<T, IEnumerable<T>> mutator)
    {
        if (root is null)
            yield break;
        yield return root;
        var children = mutator(root);
        // A default ImmutableArray cannot be enumerated, so the walk stops here instead of
        // iterating it.
        if(children is ImmutableArray<T> { IsDefaultOrEmpty: true })
            yield break;
        if (children == null)
            yield break;
        // Each level nests another lazy iterator, so a very deep tree costs one iterator per
        // level.
        foreach (var child in children) 
        foreach (var grandchild in Flatten(child, mutator))
            yield return grandchild;
    }
    
    
    /// <summary>
    /// Children that are T2 but not T1 are yielded as leaves, and the mutator is never called on
    /// them. Children that are T1 are expanded recursively.
    /// </summary>
    public static IEnumerable<T2> FlattenAgile<T1, T2>(T1? root, Func<T1, IEnumerable<T2>?> mutator) where T1:T2
    {
        if (root is null)
            yield break;
        yield return root;
        var children = mutator(root);
        if (children == null)
            yield break;
        foreach (var child in children)
        {
            if(child is not T1 childInT1)
                yield return child;
            else
                foreach (var grandchild in FlattenAgile<T1, T2>(childInT1, mutator))
                    yield return grandchild;
        }
    }

    /// <summary>
    /// The starting node is excluded. For a chain a→b→c, passing a yields b then c.
    /// </summary>
    public static IEnumerable<T> Parents<T>(T? node, Func<T, T?> mutator)
    {
        if(node is null) 
            return Enumerable.Empty<T>();
        return ParentsWithSelf(mutator(node), mutator);
    }

    public static IEnumerable<T> ParentsWithSelf<T>(T? node, Func<T, T?> mutator)
    {
        for (T? current = node; current is not null; current = mutator(current)) yield return current;
    }
}
