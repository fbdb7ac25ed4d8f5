namespace Utilities.Common;

/// <summary>
/// TType of a SpanList read from its managed list.
/// </summary>
public readonly struct TypeManaged;

/// <summary>
/// TType of a SpanList read from its SpanArray.
/// </summary>
public readonly struct TypeSpan;
