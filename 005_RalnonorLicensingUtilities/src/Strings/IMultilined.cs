namespace Ralnonor.Licensing.Utilities.Strings;

/// <summary>
/// Indicates that the object can render
/// himself on multiple lines.
/// </summary>
public interface IMultilined
{
    /// <summary>
    /// Each rendered line is expected to begin with the given prefix, which allows indenting.
    /// </summary>
    string ToStringMultiline(string prefix = "");
}
