/*
 * Combines two optional values: if either is null the other is returned, else enhancer merges
 * them; the overload turns results nullPredicate flags into default.
 */
using System;

namespace Domain.Dto;

public static class EnhancerExtentions
{
    public static T? Merge<T>(this T? t, T? extra, Func<T, T, T> enhancer)
    {
        if (t == null) return extra;
        if (extra == null) return t;
        return enhancer(t, extra);
    }
    
    public static T? Merge<T>(this T? t, T? extra, Func<T, T, T> enhancer, Func<T, bool> nullPredicate)
    {
        T? merged = Merge(t, extra, enhancer);
        return merged == null || nullPredicate(merged) ? default : merged;
    }
}
