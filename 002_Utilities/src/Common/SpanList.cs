/*
 * Gives one indexed view over a sequence of spans, backed either by a list of span providers or by
 * a SpanArray. The TType argument picks the backing: TypeManaged reads the list, TypeSpan reads
 * the SpanArray, and any other type throws NotSupportedException. The static factories pair each
 * constructor with its matching TType.
 */
using System.Diagnostics;

namespace Utilities.Common;

public readonly ref struct SpanList<TItem, TContent, TContentList, TType>
    where TContent : ISpanProvider<TItem>
    where TContentList : IReadOnlyList<TContent>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly TContentList managed;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SpanArray<TItem> spanArray;

    private TContentList Managed => managed;
    private SpanArray<TItem> SpanArray => spanArray;

    /// <summary>
    /// Only the field that matches TType is set. Calling a constructor directly with the other
    /// TType leaves the field that gets read at its default.
    /// </summary>
    public SpanList(TContentList managed)
    {
        this.managed = managed;
    }

    public SpanList(SpanArray<TItem> spanArray)
    {
        this.spanArray = spanArray;
    }

    public Span<TItem> this[int index]
    {
        get
        {
            if (typeof(TType) == typeof(TypeManaged))
            {
                var provider = Managed[index];
                // A null provider reads as an empty span rather than throwing.
                return provider == null ? default : provider.Span;
            }
            if (typeof(TType) == typeof(TypeSpan))
            {
                return SpanArray[index];
            }

            throw new NotSupportedException();
        }
    }

    public int Count
    {
        get
        {
            if (typeof(TType) == typeof(TypeManaged))
            {
                return Managed.Count;
            }
            if (typeof(TType) == typeof(TypeSpan))
            {
                return SpanArray.Count;
            }

            throw new NotSupportedException();
        }
    }
}

public static class SpanList
{
    public static SpanList<TItem, TContent, TContentList, TypeManaged> Create<TItem, TContent, TContentList>(TContentList managed)
        where TContent : ISpanProvider<TItem> where TContentList : IReadOnlyList<TContent> => new(managed);

    /// <summary>
    /// In span mode the content type arguments are never read, so these overloads fix them and the
    /// caller need not name them.
    /// </summary>
    public static SpanList<TItem, ISpanProvider<TItem>, ISpanProvider<TItem>[], TypeSpan> Create<TItem>(
        Span<TItem> span, Span<Range> ranges) =>
        new(new SpanArray<TItem>(span, ranges));

    public static SpanList<TItem, TContent, TContent[], TypeSpan> Create<TItem, TContent>(Span<TItem> span, Span<Range> ranges)
        where TContent : ISpanProvider<TItem>  =>
        new(new SpanArray<TItem>(span, ranges));

    public static SpanList<TItem, ISpanProvider<TItem>, ISpanProvider<TItem>[], TypeSpan> Create<TItem>(
        SpanArray<TItem> spanArray) =>
        new(spanArray);

    public static SpanList<TItem, TContent, TContent[], TypeSpan> Create<TItem, TContent>(SpanArray<TItem> spanArray)
        where TContent : ISpanProvider<TItem> => new(spanArray);
}
