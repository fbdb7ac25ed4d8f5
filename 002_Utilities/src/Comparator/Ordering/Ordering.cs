using System.Collections;

namespace Utilities.Comparator.Ordering;

/// <summary>
/// Represents an ordering based on a lambda or function.
/// </summary>
/// <typeparam name="T">The type of elements to compare</typeparam>
public class Ordering<T> : IComparer<T>, IComparer
{
    /// <summary>
    /// Both comparer interfaces route through this delegate, so it defines the whole ordering.
    /// </summary>
    private readonly Func<T?, T?, int> lambda;

    /// <summary>
    /// Initializes a new instance with a specified lambda.
    /// </summary>
    /// <param name="lambda">The lambda to use when comparing two elements.</param>
    public Ordering(Func<T?, T?, int> lambda) => this.lambda = lambda;

    /// <inheritdoc />
    public int Compare(T? x, T? y) => lambda.Invoke(x, y);

    /// <inheritdoc />
    public int Compare(object? x, object? y) => Compare((T?) x, (T?) y);
}
