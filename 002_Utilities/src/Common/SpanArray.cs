/*
 * Views one span as several slices. Each Range is resolved against the whole span's length, so
 * over a five-element span, 1..^1 yields elements 1 to 3.
 */
namespace Utilities.Common;

public readonly ref struct SpanArray<T>
{
    public Span<T> Span { get; }
    public Span<Range> Ranges { get; }

    public SpanArray(Span<T> span, Span<Range> ranges)
    {
        Span = span;
        Ranges = ranges;
    }

    public Span<T> this[int index]
    {
        get
        {
            var range = Ranges[index];

            var spanLength = Span.Length;
            var offsetInner = range.Start.GetOffset(spanLength);
            var offsetLength = range.End.GetOffset(spanLength) - offsetInner;

            return Span.Slice(offsetInner, offsetLength);
        }
    }

    public int Count => Ranges.Length;
}
