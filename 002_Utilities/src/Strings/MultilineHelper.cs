/*
 * Builds an indented, multi-line dump of an object: a header line of prefix and class name, then
 * lines for each added value. Add handles each value by its kind. Nulls are dropped. IMultilined
 * values embed their own dump one level deeper with the name spliced in. Non-string collections
 * list their items one level deeper, and anything else becomes a "name: value" line. Names default
 * to the argument text through CallerArgumentExpression, and each public add returns the helper,
 * so calls can be chained before ToString.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;

namespace Utilities.Strings;

public sealed class MultilineHelper
{
    private readonly StringBuilder builder;
    /// <summary>
    /// Base indentation for every line after the header; per-call prefixes are appended to it.
    /// </summary>
    private readonly string prefix;

    private MultilineHelper(string title, string prefix)
    {
        builder = new StringBuilder(title);
        this.prefix = prefix;
    }
    
    public static MultilineHelper Create(object self, string prefix) => Create(self.GetType(), prefix);
    public static MultilineHelper Create(Type type, string prefix) => Create(type.NameShort(), prefix);
    public static MultilineHelper Create(string className, string prefix) => new(prefix + className + System.Environment.NewLine, prefix);
    
    /// <summary>
    /// When dynamic code is supported, the runtime type's short name is used; otherwise the
    /// supplied className is used.
    /// </summary>
    public static MultilineHelper Create(object self, string className, string prefix) =>
        RuntimeFeature.IsDynamicCodeSupported ? Create(self, prefix) : Create(className, prefix);

    /// <summary>
    /// Null values add no line at all; mapper lets the caller show a projection of the value
    /// instead of the value itself.
    /// </summary>
    public MultilineHelper AddBase<T>(T value, [CallerArgumentExpression("value")] string? name = null, string? prefix = null, Func<T, object?>? mapper = null)
    {
        if (value != null)
        {
            AddBaseImpl(value, name, mapper, prefix);
        }

        return this;
    }

    private MultilineHelper AddBaseImpl<T>(T value, string? name, Func<T, object?>? mapper, string? prefix)
    {
        mapper??= t => t;
        // A null or empty name drops the label, leaving just the indented value.
        var label = name.IsNullOrEmpty() ? null : name + ": ";
        var fullPrefix = this.prefix + prefix;
        var valueText = value == null ? null : mapper(value).ToStringPretty();

        builder.AppendLine($"{fullPrefix}  {label}{valueText}");
        return this;
    }

    private MultilineHelper AddEnumerableImpl(IEnumerable? enumerable, string? name, string? prefix)
    {
        var label = name.IsNullOrEmpty() ? null : name + ": ";
        var fullPrefix = this.prefix + prefix;

        bool empty = true;

        // prefix may be null here, and string concatenation treats it as empty, so items sit two
        // spaces deeper than this collection's label line.
        var nextPrefix = prefix.NextPrefix();
        
        foreach (var item in enumerable)
        {
            // The label line is written once, just before the first item, so a non-empty
            // collection shows its name on its own line above its items.
            if (empty && label != null) builder.AppendLine($"{fullPrefix}  {label}");
            AddImpl(item, "", nextPrefix);
            empty = false;
        }

        // An empty collection gets a single marker line instead of a label and items.
        if (empty) builder.AppendLine($"{fullPrefix}  {name}: <<empty>>");

        return this;
    }

    public MultilineHelper Add(object? value, [CallerArgumentExpression("value")] string? name = null)
    {
        AddImpl(value, name, null);
        return this;
    }

    private void AddImpl(object? value, string? name, string? prefix)
    {
        var label = name.IsNullOrEmpty() ? null : name + ": ";
        var fullPrefix = this.prefix + prefix;
        switch (value)
        {
            case null:
                // A null value adds nothing, unlike an empty collection, which still writes its
                // marker line.
                return;
            case IMultilined multilined:
            {
                var nested = multilined.ToStringMultiline(fullPrefix.NextPrefix());
                // The name is inserted after the leading indent (fullPrefix plus two spaces) of the
                // nested dump's first line. This assumes that dump starts with that indent.
                var partLength = fullPrefix.Length + 2;
                this.builder.Append(nested[..partLength] + label + nested[partLength..]);
                return;
            }
            // Strings are enumerable but are kept on the scalar path, so they print as text rather
            // than character by character.
            case IEnumerable e and not string:
                AddEnumerableImpl(e, name, prefix);
                return;
            default:
                AddBaseImpl(value, name, m => m, prefix);
                return;
        }
    }

    public override string ToString() => builder.ToString();
}
