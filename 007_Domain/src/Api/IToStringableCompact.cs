/*
 * Declares a compact multiline text form, with a full form that defaults to
 * ToStringMultilinePretty.
 */
using Utilities.Strings;

namespace Domain.Api;

public interface IToStringableCompact
{
    string ToStringMultilineFull(string prefix = "") => this.ToStringMultilinePretty(prefix);
    string ToStringMultilineCompact(string prefix = "");
}
