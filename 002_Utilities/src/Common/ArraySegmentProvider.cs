/*
 * Exposes an array segment's elements as a span through ISpanProvider.
 */
namespace Utilities.Common;

public readonly record struct ArraySegmentProvider<T>(ArraySegment<T> ArraySegment) : ISpanProvider<T>
{
    public Span<T> Span => ArraySegment.AsSpan();
}
