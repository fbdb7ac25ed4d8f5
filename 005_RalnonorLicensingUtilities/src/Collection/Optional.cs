/*
 * Optional<T> is a value-type wrapper holding a value and a HasValue flag. Its LINQ-style Select,
 * Where and SelectFlat pass the empty state through without calling the lambda, and several
 * fallbacks read it. Reads that demand a value go through Single, which checks HasValue with
 * Preconditions. The static Optional class offers type-inferred factories.
 */
using System.Collections;

using Ralnonor.Licensing.Utilities.Precondition;

namespace Ralnonor.Licensing.Utilities.Collection;

public readonly struct Optional<T> : IEnumerable<T>, IComparable, IComparable<Optional<T>>
{
  private readonly T value;

  /// <summary>
  /// default(Optional&lt;T&gt;) leaves this false, so it behaves as Empty.
  /// </summary>
  public readonly bool HasValue;

  private Optional (T value, bool hasValue)
  {
    this.value = value;
    this.HasValue = hasValue;
  }

  public static Optional<T> OfNullable (T t)
  {
    if (t != null)
      return Of (t);
    return Empty;
  }

  /// <summary>
  /// Of does not check for null: Of(null) yields HasValue true with a null value; OfNullable maps
  /// null to Empty instead.
  /// </summary>
  public static Optional<T> Of (T t) => new(t, true);

  public static Optional<T> Empty => new(default (T), false);
  
  /// <summary>
  /// A null result from lambda still counts as present here, unlike SelectNullable.
  /// </summary>
  public Optional<TTarget> Select<TTarget> (Func<T, TTarget> lambda) 
    => HasValue ? Optional<TTarget>.Of (lambda.Invoke (value)) : Optional<TTarget>.Empty;

  public Optional<TTarget> SelectNullable<TTarget> (Func<T, TTarget> lambda)
    => HasValue ? Optional<TTarget>.OfNullable (lambda.Invoke (value)) : Optional<TTarget>.Empty;

  public Optional<TTarget> SelectFlat<TTarget> (Func<T, Optional<TTarget>> lambda)
    => HasValue ? lambda.Invoke (value) : Optional<TTarget>.Empty;

  public Optional<T> Where (Func<T, bool> lambda)
    => HasValue && lambda.Invoke (Single ()) ? this : Optional<T>.Empty;

  public void Invoke (Action<T> lambda)
  {
    if (HasValue)
      lambda.Invoke (Single ());
  }
  
  public TStruct? ToNullable<TStruct>() where TStruct : struct, T 
    => HasValue ? (TStruct) value : null;
  
  public T Value => Single ();

  public T Single ()
  {
    Preconditions.True (HasValue);
    return value;
  }

  public T OrDefault () => HasValue ? value : default;

  public T OrElse (T defaultValue) => HasValue ? value : defaultValue;

  public T OrElse (Func<T> defaultValue) => HasValue ? value : defaultValue ();

  public async Task<T> OrElseAsync (Func<Task<T>> defaultValue) => HasValue ? value : await defaultValue ();

  public T OrThrow (Func<Exception> exception) => HasValue ? value : throw exception ();

  public IEnumerator<T> GetEnumerator ()
  {
    if (HasValue)
      yield return Single ();
  }
  
  IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();

  public int CompareTo (Optional<T> other)
  {
    // false sorts before true, so an empty Optional orders before any present one, and two empties
    // compare equal.
    int hasValueComparison = HasValue.CompareTo (other.HasValue);
    if (hasValueComparison != 0)
      return hasValueComparison;
    if (!HasValue)
      return 0;
    // The generic IComparable<T> is tried first and the non-generic one second; a value with
    // neither throws.
    if (value is IComparable <T> comparableT)
      return comparableT.CompareTo (other.value);
    if (value is IComparable comparable)
      return comparable.CompareTo (other.value);
    throw new ArgumentException ("Argument must implement IComparable");
  }

  public int CompareTo (object? obj) => CompareTo ((Optional<T>) obj!);

  public override string ToString ()
    => HasValue ? $"{value}" : "<<empty>>";
}

public static class Optional
{
  /// <summary>
  /// The factory runs only when hasValue is true, so it may do work that would fail in the empty
  /// case.
  /// </summary>
  public static Optional<T> Of<T> (bool hasValue, Func<T> value)
  {
    if (!hasValue)
      return Empty <T> ();
    return Of (value ());
  }
  
  public static Optional<T> Of<T> (bool hasValue, T value)
  {
    if (!hasValue)
      return Empty <T> ();
    return Of (value);
  }

  public static Optional<T> Of<T> (T value) => Optional<T>.Of (value);

  public static Optional<T> OfNullable<T> (T value) => Optional<T>.OfNullable (value);

  public static Optional<T> OfNullable<T> (T? value) where T : struct 
    => value == null ? Optional<T>.Empty : Optional<T>.Of (value.Value);
  
  public static Optional<T> Empty <T>() => Optional<T>.Empty;
}
