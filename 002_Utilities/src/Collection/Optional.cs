/*
 * Wraps a value that may or may not be present, as a struct that pairs the value with a HasValue
 * flag. Instances are made only through the static factories; the Of variants mark the value
 * present, and the OfNullable variants turn null into Empty. The Select, Where and OrElse members
 * then chain on it without null checks. Enumeration yields zero or one element, so LINQ works on
 * it directly, and comparison sorts empty values before present ones.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utilities.Precondition;

namespace Utilities.Collection;

public readonly struct Optional<T> : IEnumerable<T> , IComparable<Optional<T>>, IComparable
{
    private readonly T? value;
    public readonly bool HasValue;

    private Optional(T? value, bool hasValue)
    {
        this.value = value;
        this.HasValue = hasValue;
    }

    public static Optional<T> OfNullable(T? t)
    {
        // For a non-nullable value type T the null test can never succeed, so this always yields
        // Of(t).
        return t == null ? Empty : Of(t);
    }
    
    public static Optional<T> Of(T t)
    {
        return new Optional<T>(t,true);
    }
    
    public static Optional<T> Empty => new Optional<T>(default,false);
    
    /// <summary>
    /// The mapped result is wrapped with Of even when the lambda returns null, giving a present
    /// null; SelectNullable turns such a null into Empty instead.
    /// </summary>
    public Optional<TTarget> Select<TTarget>(Func<T, TTarget> lambda) => HasValue ? Optional<TTarget>.Of(lambda(this.value!)) : Optional<TTarget>.Empty;
    public Optional<TTarget> SelectNullable<TTarget>(Func<T, TTarget?> lambda) => HasValue ? Optional<TTarget>.OfNullable(lambda(this.value!)) : Optional<TTarget>.Empty;

    public Optional<TTarget> SelectFlat<TTarget>(Func<T, Optional<TTarget>> lambda) => HasValue ? lambda(this.value!) : Optional<TTarget>.Empty;

    public Optional<T> Where(Func<T, bool> lambda)
    {
        if (!HasValue)
        {
            return this;
        }
        if (lambda(Single()))
        {
            return this;
        }
        return Empty;
    }

    public void Invoke(Action<T> lambda) 
    {
        if (HasValue)
        {
            lambda(this.Single());
        }
    }
    
    /// <summary>
    /// The stored value is boxed and then unboxed to TStruct, so a runtime type other than TStruct
    /// throws InvalidCastException.
    /// </summary>
    public Nullable<TStruct> ToNullable<TStruct>() where TStruct : struct, T => HasValue ? new Nullable<TStruct>((TStruct)(object) value!) : default;

    public T Value => Single();

    /// <summary>
    /// Value, Where, Invoke and enumeration all read through here, so the HasValue precondition
    /// guards each of them.
    /// </summary>
    public T Single()
    {
        Preconditions.True(HasValue);
        return value!;
    }

    public T? OrDefault() => HasValue ? value : default;
    public T OrElse(T defaultValue) => HasValue ? value! : defaultValue;
    public T OrElse(Func<T> defaultValue) => HasValue ? value! : defaultValue();

    public Optional<T> OrElse(Optional<T> defaultValue) => HasValue ? this : defaultValue;
    public Optional<T> OrElse(Func<Optional<T>> defaultValue) => HasValue ? this : defaultValue();

    public async Task<T> OrElseAsync(Func<Task<T>> defaultValue) => HasValue ? value! : await defaultValue.Invoke();

    public T OrThrow(Func<Exception> exception)
    {
        if (HasValue)
        {
            return value!;
        }
        throw exception();
    }
    
    public IEnumerator<T> GetEnumerator()
    {
        if (HasValue)
        {
            yield return Single();   
        }
    }
        
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    public int CompareTo(Optional<T> other)
    {
        // false sorts before true, so Empty vs Of(3) gives -1, and two empties return 0 at once
        // without reading any value.
        int result = HasValue.CompareTo(other.HasValue);
        if (result != 0 || !HasValue) return result;

        if (value is IComparable<T> comparableT)
        {
            // The generic interface is tried first, and the non-generic one is the fallback; a
            // value implementing neither fails here.
            return comparableT.CompareTo(other.value!);   
        }
        if (value is IComparable comparable)
        {
            return comparable.CompareTo(other.value);
        }
        throw new ArgumentException($"Argument must implement IComparable"); 

    }

    public int CompareTo(object? obj)
    {
        // A null obj or a different boxed type fails in this cast rather than comparing unequal.
        return CompareTo((Optional<T>)obj!);
    }

    public override string ToString()
    {
        return HasValue ? $"{value}" : "<<empty>>";
    }
}

public static class Optional
{
    /// <summary>
    /// The lambda runs only when hasValue is true, so a costly or failing producer is skipped for
    /// the empty case.
    /// </summary>
    public static Optional<T> Of<T>(bool hasValue, Func<T> value)
    {
        return hasValue ? Of(value()) : Empty<T>();
    }
    public static Optional<T> Of<T>(bool hasValue, T value)
    {
        return hasValue ? Of(value) : Empty<T>();
    }
    public static Optional<T> Of<T>(T value)
    {
        return Optional<T>.Of(value);
    }

    public static Optional<T> OfNullable<T>(T value)
    {
        return Optional<T>.OfNullable(value);
    }

    public static Optional<T> OfNullable<T>(T? value) where T : struct
    {
        return value.HasValue ? Optional<T>.Of(value.Value) : Optional<T>.Empty;
    }

    public static Optional<T> Empty<T>(){ return Optional<T>.Empty; }

}
