/*
 * Contract for producing a multi-line string form; prefix defaults to empty.
 */
namespace Utilities.Strings;

public interface IMultilined
{
    string ToStringMultiline(string prefix = "");
}
