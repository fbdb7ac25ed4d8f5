/*
 * Wraps two delegates, one for the single-line text and one for a prefixed multi-line dump, as an
 * IMultilined object. Create fills whichever delegate is missing from the other, and the object
 * overloads take the single-line text from the object's own ToString.
 */
using Utilities.Precondition;

namespace Utilities.Strings;

public class ToStringable : IMultilined
{
    private readonly Func<string?> toString;
    private readonly Func<string, string?> toStringMultilined;

    private ToStringable(Func<string?> toString, Func<string, string?> toStringMultilined)
    {
        this.toString = Preconditions.NotNull(toString, "toString");
        this.toStringMultilined = Preconditions.NotNull(toStringMultilined, "toStringMultilined");
    }

    public static ToStringable Create(Func<string?>? toString = null, Func<string, string?>? toStringMultilined = null)
    {
        // The lambdas capture the parameter variables, so this fallback calls the final
        // toStringMultilined; at least one delegate must be given, since otherwise each fallback
        // calls the other.
        toString??= () => toStringMultilined("");
        toStringMultilined??= prefix => toString()?.ToStringMultilineSimple(prefix);
        
        return new ToStringable(toString, toStringMultilined);
    }
    
    /// <summary>
    /// The multi-line delegate ignores the requested prefix and dumps obj with an empty one.
    /// </summary>
    public static ToStringable Create(object obj) => Create(obj.ToString, _ => obj.ToStringMultilinePretty());
    public static ToStringable Create(object obj, Func<string, string?> toStringMultilined) => Create(obj.ToString, toStringMultilined);

    public string? ToStringMultiline(string? prefix = "") => toStringMultilined(prefix!);

    public override string? ToString() => toString();
}
