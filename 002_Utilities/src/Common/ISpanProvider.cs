/*
 * Contract for types that expose their data as a Span<T>, readable and writable in place.
 */
namespace Utilities.Common;

public interface ISpanProvider<T>
{
    Span<T> Span { get; }
}
