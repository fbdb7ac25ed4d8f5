/*
 * Extension methods link lists, dictionaries, sequences and nullables to Optional: lookups return
 * Empty instead of throwing, sequence helpers drop empty Optionals and unwrap the rest, and Zip
 * combines two Optionals only when both have values.
 */
using Ralnonor.Licensing.Utilities.Common;
using Ralnonor.Licensing.Utilities.Common.Ordering;

namespace Ralnonor.Licensing.Utilities.Collection;

public static class OptionalUtil
{
  /// <summary>
  /// Only the upper bound is checked; e.g. index 3 on a three-item list yields Empty.
  /// </summary>
  public static Optional <T> GetOptional <T> (this IReadOnlyList <T> list, int index )
    => index >= list.Count ? Optional <T>.Empty : Optional <T>.Of ( list[ index ] );

  /// <summary>
  /// Dictionary implements both IDictionary and IReadOnlyDictionary, so this concrete overload
  /// keeps calls on a Dictionary from being ambiguous. A key found with a null value still yields a
  /// present Optional.
  /// </summary>
  public static Optional <TValue> GetOptional <TKey, TValue> (this Dictionary <TKey, TValue> dictionary, TKey key)
    => dictionary.TryGetValue ( key, out TValue? value ) ? Optional <TValue>.Of ( value ) : Optional <TValue>.Empty;

  public static Optional <TValue> GetOptional <TKey, TValue> (this IDictionary <TKey, TValue> dictionary, TKey key)
    => dictionary.TryGetValue (key, out TValue? value) ? Optional<TValue>.Of (value) : Optional<TValue>.Empty;

  public static Optional <TValue> GetOptional <TKey, TValue> (this IReadOnlyDictionary <TKey, TValue> dictionary, TKey key)
    => dictionary.TryGetValue (key, out TValue? value) ? Optional<TValue>.Of (value) : Optional<TValue>.Empty;

  public static Optional <T> FirstOptional <T> (this IEnumerable <T> list, Func <T, bool>? predicate = default)
  {
    foreach (T t in list)
      if (predicate?.Invoke (t) != false)
        return Optional <T>.Of (t);
    return Optional <T>.Empty;
  }

  /// <summary>
  /// Elements whose key selector returns Empty are dropped; the remaining groups are rewrapped with
  /// the unwrapped key.
  /// </summary>
  public static IEnumerable <IGrouping <TKey, TElements>> GroupByOptional <TKey, TElements> (this IEnumerable <TElements> list, Func <TElements, Optional <TKey>> lambda)
    => list.GroupBy (lambda).Where (g => g.Key.HasValue).Select (g => new Groupping <TKey, TElements> (g.Key.Single (), g));

  public static IEnumerable <T2> SelectOptional <T, T2> (this IEnumerable <T> list, Func <T, Optional <T2>> lambda) 
    => list.Select (lambda).UnwrapOptional ();

  public static IEnumerable <T2> SelectOptional <T, T2> (this IEnumerable <T> list, Func <T, int, Optional <T2>> lambda) 
    => list.Select (lambda).UnwrapOptional ();

  public static IEnumerable <T> UnwrapOptional <T> (this IEnumerable <Optional <T>> list)
    => list.Where (o => o.HasValue).Select (o => o.Single ());

  public static Optional <(T1 o1, T2 o2)> Zip <T1, T2> (this Optional <T1> optional1, Optional <T2> optional2)
    => optional1.HasValue && optional2.HasValue ? Optional <(T1, T2)>.Of ((optional1.Single(), optional2.Single())) : Optional <(T1, T2)>.Empty;

  public static Optional <T3> Zip <T1, T2, T3> (this Optional <T1> optional1, Optional <T2> optional2, Func <T1, T2, T3> lambda) 
    => optional1.HasValue && optional2.HasValue ? Optional <T3>.Of (lambda( optional1.Single(), optional2.Single()) ) : Optional <T3>.Empty;

  /// <summary>
  /// A null outer Optional counts as empty, the same as an inner one without a value.
  /// </summary>
  public static Optional <T3> Zip <T1, T2, T3> (this Optional <T1> optional1, Optional <T2>? optional2, Func <T1, T2, T3> lambda) 
    => optional1.HasValue && optional2.HasValue && optional2.Value.HasValue ? Optional <T3>.Of (lambda (optional1.Single(), optional2.Value.Single() )) : Optional <T3>.Empty;

  public static Optional<T> ToOptional<T> (this T? t) where T : class 
    => t == null ? Optional<T>.Empty : Optional<T>.Of(t);

  public static Optional<T> ToOptional<T> (this T? t) where T : struct 
    => t.HasValue ? Optional <T>.Of (t.Value) : Optional <T>.Empty;
}
