/*
 * Wraps a single-line formatter and a multi-line formatter that takes a prefix behind IMultilined,
 * so StringUtil's multi-line helpers can render any object. Create fills in defaults for missing
 * formatters before the constructor rejects nulls.
 */
using System;
using Ralnonor.Licensing.Utilities.Precondition;

namespace Ralnonor.Licensing.Utilities.Strings;

public class ToStringable: IMultilined
{
    private readonly Func<string> toString;

    private readonly Func<string, string> toStringMultilined;

    private ToStringable(Func<string> toString, Func<string, string> toStringMultilined)
    {
        this.toString = Preconditions.NotNull(toString);
        this.toStringMultilined = Preconditions.NotNull(toStringMultilined);
    }

    public static ToStringable Create(Func<string> toString = null, Func<string, string> toStringMultilined = null)
    {
        // With the default single-line formatter, ToString returns null, and the default
        // multi-line formatter then returns null instead of a prefixed line.
        toString ??= () => null;

        toStringMultilined ??= prefix =>
        {
            var res = toString();
            if (res == null)
                return null;
            return res.ToStringMultilineSimple(prefix);
        };

        return new ToStringable(toString, toStringMultilined);
    }

    public static ToStringable Create(object obj) => Create(obj.ToString, _ => obj.ToStringMultilinePretty());

    /// <summary>
    /// The single-line form uses the object's own ToString, while the caller supplies the
    /// multi-line form.
    /// </summary>
    public static ToStringable Create(object obj, Func<string, string> toStringMultilined) => Create(obj.ToString, toStringMultilined);

    public string ToStringMultiline(string prefix = "") => toStringMultilined(prefix);

    public override string ToString() => toString();
}
