using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Utilities.Common;
using Utilities.Precondition;

namespace Utilities.Strings;

/// <summary>
/// One optional entry for ToStringHelper. Missing, the default, adds nothing, Named adds
/// "name=value", and Value adds just the value.
/// </summary>
public readonly struct ToStringMeta
{
    public string Name { get; init; }

    public object Value { get; init; }

    public ToStringType Type { get; init; }

    public enum ToStringType
    {
        Missing,
        Named,
        Value
    }
}

/// <summary>
/// Helps adding options (named or unnamed) to object ToString method.
/// </summary>
/// <remarks>
/// Implementation is copy-pasted from Guava's guava/base/MoreObjects.java. Comment source https://codereview.stackexchange.com/a/225939
/// </remarks>
public sealed class ToStringHelper
{
    /// <summary>
    /// When null, the output has no "Name{...}" wrapper and shows only the entries.
    /// </summary>
    private readonly string className;

    /// <summary>
    /// A singly linked list of entries. Name is null for unnamed values.
    /// </summary>
    private sealed class ValueHolder
    {
        public string Name { get; set; }

        public object Value { get; set; }

        public ValueHolder Next { get; set; }
    }

    /// <summary>
    /// A sentinel that never holds data. Output starts at holderHead.Next, and entries keep the
    /// order they were added.
    /// </summary>
    private readonly ValueHolder holderHead;

    private ValueHolder holderTail;

    private bool omitNullValues;

    private ToStringHelper(string className)
    {
        holderHead = new ValueHolder();
        holderTail = holderHead;
        omitNullValues = false;
        this.className = className;
    }

    /// <summary>
    /// Returns a new <see cref="ToStringHelper"/> for the given instance. Named using short name of object's class.
    /// </summary>
    /// <param name="self">Instance.</param>
    /// <code>
    ///        // Returns "Myobject{}"
    ///        ToStringHelper.Create(this);
    /// </code>
    public static ToStringHelper Create(object self) => Create(self.GetType());

    /// <summary>
    /// Returns a new <see cref="ToStringHelper"/> for given type. Named using short name of type.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <code>
    ///        // Returns "Myobject{}"
    ///        ToStringHelper.create(typeof(Myobject));
    /// </code>        
    public static ToStringHelper Create(Type type)
        => new ToStringHelper(type.NameShort());

    /// <summary>
    /// Returns a new <see cref="ToStringHelper"/> with provided name.
    /// </summary>
    /// <param name="className">The name.</param>
    /// <code>
    ///        // Returns "MyString{}"
    ///        ToStringHelper.create("MyString");        
    /// </code>
    public static ToStringHelper Create(string className)
        => new ToStringHelper(className);

    /// <summary>
    /// Returns a new <see cref="ToStringHelper"/> named className, or by the short name of self's
    /// class when className is null.
    /// </summary>
    public static ToStringHelper Create(object self, string className)
        => new ToStringHelper(className ?? self.GetType().NameShort());

    /// <summary>
    /// Returns an unnamed ToStringHelper.
    /// </summary>
    public static ToStringHelper Create()
        => new ToStringHelper(null);

    /// <summary>
    /// Configures {the <see cref="ToStringHelper"/> to omit any property whose value is <code>NULL</code>.
    /// <code>
    ///        // Returns "Myobject{byteField=quint}"
    ///        ToStringHelper.create(this).OmitNullValues().Add("intField", null).Add("byteField", quint).ToString();
    /// </code>
    /// <returns>>The same (this) object.</returns>
    public ToStringHelper OmitNullValues()
    {
        // This is applied when ToString runs, so it also hides null entries added before the call.
        omitNullValues = true;
        return this;
    }

    /// <summary>
    /// Adds action that allows excluding values.
    /// </summary>
    /// <param name="lambda">Processor that allows excluding values.</param>
    /// <code>
    ///        ToStringHelper.Create(this)
    ///                      .AddProcessor(h => {
    ///                                         if (intField != 0)
    ///                                             h.Add("intField", intField);
    ///                                     })
    ///                      ToString();
    /// </code>
    public ToStringHelper AddProcessor(Action<ToStringHelper> lambda)
    {
        lambda(this);
        return this;
    }

    /// <summary>
    /// Sets value if hides predicate returns <code>false</code>.
    /// </summary>
    /// <typeparam name="T">Type of argument</typeparam>
    /// <param name="value">The value.</param>
    /// <param name="hidePredicate">The predicate.</param>
    /// <code>
    ///        // Returns "Myobject{}"        
    ///        ToStringHelper.Create(this).AddValueOptional(field, f => f == 0).ToString();
    /// </code>
    public ToStringHelper AddValueOptional<T>(T value, Func<T, bool> hidePredicate)
    {
        // The predicate is called even when value is null.
        if (hidePredicate(value))
            return this;
        return AddHolder(value);
    }

    /// <summary>
    /// Sets value if value is not <code>NULL</code>.
    ///        // Returns "Myobject{}" // with "MyState{}" when enum state = MyState.INSTANCE
    ///        ToStringHelper.Create(this).AddValueOptional(state).ToString();
    /// </summary>
    /// <typeparam name="T">Type of argument</typeparam>
    /// <param name="value">The value.</param>
    ///
    public ToStringHelper AddValueOptional<T>(T value)
    {
        if (value == null)
            return this;
        return AddHolder(value);
    }

    /// <summary>
    /// Sets value if value is not <code>NULL</code> and hides predicate returns <code>false</code>.
    /// Name will be obtained from <paramref name="value"/> via CallerArgumentExpressionAttribute.
    /// </summary>
    /// <typeparam name="T">Type of argument</typeparam>
    /// <param name="value"> The value.</param>
    /// <param name="hidePredicate"> The predicate.</param>
    /// <param name="name"> Optional name. If not provided name will be obtained from <paramref name="value"/> via CallerArgumentExpressionAttribute.</param>
    /// <param name="toString"> Optional override for value presentation conversion to string.</param>
    /// <code>
    ///        // Returns "Myobject{}"
    ///        ToStringHelper.Create(this).AddValueOptional(hereBeDragons, hB => hB).ToString();
    /// </code>
    /// <code>
    ///        // Returns "Myobject{}"
    ///        ToStringHelper.Create(this).AddOptional(field, f => f == 0, toString: f => (f+1).ToString()).ToString();
    /// </code>
    /// <code>
    ///        // Returns "Myobject{field=1}"
    ///        ToStringHelper.Create(this).AddOptional(field, f => f == 1, toString: f => (f+1).ToString()).ToString();
    /// </code>
    public ToStringHelper AddOptional<T>(
        T value,
        Func<T, bool> hidePredicate,
        [CallerArgumentExpression("value")]
        string name = null,
        Func<T, string> toString = null
    )
    {
        if (value == null || hidePredicate(value))
            return this;
        // A custom toString result is stored as a string, so OmitNullValues can only drop it when
        // it returns null.
        return AddHolder(name, toString == null ? value : toString(value));
    }

    /// <summary>
    /// Sets value if value is not <code>NULL</code>.
    /// Name will be obtained from <paramref name="value"/> via CallerArgumentExpressionAttribute.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="name"> Optional name. If not provided name will be obtained from <paramref name="value"/> via CallerArgumentExpressionAttribute.</param>
    /// <code>
    ///        string msg = null;
    ///        // Returns "Myobject{}"
    ///        ToStringHelper.Create(this).AddOptional(msg).ToString();
    /// </code>
    public ToStringHelper AddOptional(object value, [CallerArgumentExpression("value")] string name = null)
    {
        if (value == null)
            return this;
        return AddHolder(name, value);
    }

    /// <summary>
    /// Sets value to the "name" provided if the value is <code>true</code>.
    /// Name will be obtained from <paramref name="value"/> via CallerArgumentExpressionAttribute.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="name"> Optional name. If not provided name will be obtained from <paramref name="value"/> via CallerArgumentExpressionAttribute.</param>
    /// <code>
    ///        bool starstruck = false; // or true
    ///        // Returns "Myobject{}" or "Myobject{starstruck}" depending on value of starstruck
    ///        ToStringHelper.Create(this).AddOptional(starstruck).ToString();
    /// </code>
    public ToStringHelper AddOptional(bool value, [CallerArgumentExpression("value")] string name = null)
    {
        if (!value)
            return this;
        // This stores the name as an unnamed value, so the flag prints bare, for example
        // "Myobject{starstruck}".
        return AddHolder(name);
    }

    /// <summary>
    /// Sets meta if meta is not <code>NULL</code>.
    /// </summary>
    /// <param name="meta">The meta.</param>
    /// <code>
    ///      ToStringMeta? meta = new ToStringMeta { Name = "cavier", Value = someObject1, Type = ToStringMeta.ToStringType.Named };
    ///      ToStringMeta? meta2 = null;
    ///      // Returns "MyObject{cavier=someObject1.ToString()}"
    ///      ToStringHelper.Create(this).AddMeta(meta).AddMeta(meta2).ToString();
    /// </code>
    public ToStringHelper AddMeta(ToStringMeta? meta) => AddMeta(meta ?? new ToStringMeta());

    /// <summary>
    /// A default struct has Type Missing, so a null ToStringMeta? adds nothing.
    /// </summary>
    public ToStringHelper AddMeta(ToStringMeta meta)
    {
        switch (meta.Type)
        {
            case ToStringMeta.ToStringType.Missing: return this;
            case ToStringMeta.ToStringType.Named:
                AddHolder(meta.Name, meta.Value);
                break;
            case ToStringMeta.ToStringType.Value:
                AddHolder(meta.Value);
                break;
            // Reached only by enum values outside the three declared members.
            default: throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    /// <summary>
    /// Adds a name/value pair to the formatted output in <code>name=value</code> format.
    /// Name will be obtained from <paramref name="value"/> via CallerArgumentExpressionAttribute.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="name"> Optional name. If not provided name will be obtained from <paramref name="value"/> via CallerArgumentExpressionAttribute.</param>
    /// <code>
    ///        // Returns "Myobject{name=value}"
    ///        ToStringHelper.Create(this).Add(field2, field3).ToString()
    /// </code>
    public ToStringHelper Add(object value, [CallerArgumentExpression("value")] string name = null) =>
        AddHolder(name, value);

    /// <inheritdoc cref="Add(object, string)" />
    /// <param name="value">The value.</param>
    public ToStringHelper Add(bool value, [CallerArgumentExpression("value")] string name = null) =>
        AddHolder(name, Convert.ToString(value));

    /// <inheritdoc cref="Add(object, string)" />
    /// <param name="value">The value.</param>
    public ToStringHelper Add(char value, [CallerArgumentExpression("value")] string name = null) =>
        AddHolder(name, Convert.ToString(value));

    /// <inheritdoc cref="Add(object, string)" />
    /// <param name="value">The value.</param>
    public ToStringHelper Add(double value, [CallerArgumentExpression("value")] string name = null) =>
        AddHolder(name, Convert.ToString(value, CultureInfo.InvariantCulture));

    /// <inheritdoc cref="Add(object, string)" />
    /// <param name="value">The value.</param>
    public ToStringHelper Add(float value, [CallerArgumentExpression("value")] string name = null) =>
        AddHolder(name, Convert.ToString(value, CultureInfo.InvariantCulture));

    /// <inheritdoc cref="Add(object, string)" />
    /// <param name="value">The value.</param>
    public ToStringHelper Add(int value, [CallerArgumentExpression("value")] string name = null) =>
        AddHolder(name, Convert.ToString(value));

    /// <inheritdoc cref="Add(object, string)" />
    /// <param name="value">The value.</param>
    public ToStringHelper Add(long value, [CallerArgumentExpression("value")] string name = null) =>
        AddHolder(name, Convert.ToString(value));

    /// <summary>
    /// Adds values to the formatted output in <code>value</code> format.
    /// </summary>
    /// <param name="values">Values to add to the formatted output.</param>
    public ToStringHelper AddValues(params object[] values)
    {
        foreach (var value in values)
        {
            AddValue(value);
        }

        return this;
    }

    /// <summary>
    /// Adds a value to the formatted output in <code>value</code> format.
    /// </summary>
    /// <param name="value" >The value.</param>
    public ToStringHelper AddValue(object value) => AddHolder(value);

    /// <inheritdoc cref="AddValue(object)" />
    /// <param name="value" >The value.</param>
    public ToStringHelper AddValue<T>(T value) => AddHolder(value);

    /// <inheritdoc cref="AddValue(object)" />
    /// <param name="value" >The value.</param>
    public ToStringHelper AddValue<T>(Span<T> value) => AddHolder(value.ToStringPretty());

    /// <inheritdoc cref="AddValue(object)" />
    /// <param name="value" >The value.</param>
    public ToStringHelper AddValue<T>(ReadOnlySpan<T> value) => AddHolder(value.ToStringPretty());

    /// <inheritdoc cref="AddValue(object)" />
    /// <param name="value" >The value.</param>
    public ToStringHelper AddValue(bool value) => AddHolder(Convert.ToString(value));

    /// <inheritdoc cref="AddValue(object)" />
    /// <param name="value" >The value.</param>
    public ToStringHelper AddValue(char value) => AddHolder(Convert.ToString(value));

    /// <inheritdoc cref="AddValue(object)" />
    /// <param name="value" >The value.</param>
    public ToStringHelper AddValue(double value) => AddHolder(Convert.ToString(value, CultureInfo.InvariantCulture));

    /// <inheritdoc cref="AddValue(object)" />
    /// <param name="value" >The value.</param>
    public ToStringHelper AddValue(float value) => AddHolder(Convert.ToString(value, CultureInfo.InvariantCulture));

    /// <inheritdoc cref="AddValue(object)" />
    /// <param name="value" >The value.</param>
    public ToStringHelper AddValue(int value) => AddHolder(Convert.ToString(value));

    /// <inheritdoc cref="AddValue(object)" />
    /// <param name="value" >The value.</param>
    public ToStringHelper AddValue(long value) => AddHolder(Convert.ToString(value));

    // End of copypasted code

    public override string ToString()
    {
        // This reads the flag once for the whole rendering pass.
        bool omitNullValuesSnapshot = omitNullValues;
        string nextSeparator = "";
        var builder = new StringBuilder(32);
        if (className != null)
            builder.Append(className).Append('{');
        for (ValueHolder valueHolder = holderHead.Next ; valueHolder != null ; valueHolder = valueHolder.Next)
        {
            object value = valueHolder.Value;
            // Without OmitNullValues, null values print as "null" via ToStringPretty.
            if (!omitNullValuesSnapshot || value != null)
            {
                builder.Append(nextSeparator);
                // The separator goes before every entry but the first, for example "A{x=1, y=2}".
                nextSeparator = ", ";
                if (valueHolder.Name != null)
                {
                    builder.Append(valueHolder.Name).Append('=');
                }

                builder.Append(value.ToStringPretty());
            }
        }

        if (className != null)
            builder.Append('}');
        return builder.ToString();
    }

    public static string ToStringPretty(object value)
    {
        if (value == null)
            return "null";
        
        // Floating-point values use the invariant culture, so output does not change with the
        // thread's locale.
        if (value is double d)
            return Convert.ToString(d, CultureInfo.InvariantCulture);
        if (value is float f)
            return Convert.ToString(f, CultureInfo.InvariantCulture);
        
        var type = value.GetType();
        var generic = type.IsGenericType ? type.GetGenericTypeDefinition() : type;

        var ns = type.Namespace;

        // Arrays and types in System.* sub-namespaces qualify here. Types directly in "System" do
        // not match "System." and are handled below.
        if (type.IsArray || (ns != null && ns.StartsWith("System.", StringComparison.Ordinal)))
        {
            if (value is ValueType)
            {
                // Value types exposing a bool IsDefault property are shown as "<<default>>" when
                // it is true. Enumerating them may not be possible.
                var isDefault = type.GetProperty("IsDefault");
                if (isDefault != null && (bool)isDefault.GetValue(value))
                    return "<<default>>";
            }

            // Any enumerable in these namespaces is shown as "{a,b,c}", with each element
            // formatted recursively.
            if (value is IEnumerable enumerable)
                return ToStringEnumerablePretty(enumerable);
            else if (generic.IsAssignableFrom(typeof(KeyValuePair<,>)))
            {
                // Key and value are read from KeyValuePair's fields by name through reflection,
                // giving "k=v".
                var k = type.GetField("key", BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(value);
                var v = type.GetField("value", BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(value);
                return $"{ToStringPretty(k)}={ToStringPretty(v)}";
            } 
        }
        
        // This covers types directly in System, which the check above excludes.
        if (Equals(ns, "System"))
        {
            var segment = value as dynamic;
            if (generic.IsAssignableFrom(typeof(ArraySegment<>)))
            {
                // A default ArraySegment has no backing array and is shown as "<<empty>>".
                if (segment.Array == null)
                    return "<<empty>>";
                return ToStringEnumerablePretty(value as IEnumerable);
            }
            else if (
                generic.IsAssignableFrom(typeof(ValueTuple<>))
                || generic.IsAssignableFrom(typeof(ValueTuple<,>))
                || generic.IsAssignableFrom(typeof(ValueTuple<,,>))
                || generic.IsAssignableFrom(typeof(ValueTuple<,,,>))
                || generic.IsAssignableFrom(typeof(ValueTuple<,,,,>))
                || generic.IsAssignableFrom(typeof(ValueTuple<,,,,,>))
                || generic.IsAssignableFrom(typeof(ValueTuple<,,,,,,>))
                || generic.IsAssignableFrom(typeof(ValueTuple<,,,,,,,>))
            )
            {
                // Every ValueTuple arity up to 8 is covered. At arity 8 the Rest field prints as a
                // nested "{...}".
                return ToStringValueTuple(value);
            }
        }

        // Everything else falls back to the type's own ToString.
        return value.ToString();
    }

    private static string ToStringValueTuple(object tuple)
        => "{" + tuple.GetType().GetFields().Select(f => ToStringPretty(f.GetValue(tuple))).ToStringJoin(",") + "}";

    public static string ToStringEnumerablePretty(IEnumerable enumerable) => "{" + ToStringEnumerableCompact(enumerable) + "}";

    public static string ToStringEnumerableCompact(IEnumerable enumerable, string separator = ",")
    {
        var builder = new StringBuilder();
        bool first = true;
        foreach (var v in enumerable)
        {
            if (first)
            {
                first = false;
            }
            else
            {
                builder.Append(separator);
            }

            // Null elements print as "null".
            builder.Append(v.ToStringPretty());
        }

        return builder.ToString();
    }

    // Begin of copypasted code

    private ValueHolder AddHolder()
    {
        var valueHolder = new ValueHolder();
        // This links the new holder after the current tail and then makes it the tail, keeping
        // O(1) appends in insertion order.
        holderTail = holderTail.Next = valueHolder;
        return valueHolder;
    }

    private ToStringHelper AddHolder(object value)
    {
        var valueHolder = AddHolder();
        valueHolder.Value = value;
        return this;
    }

    private ToStringHelper AddHolder(string name, object value)
    {
        var valueHolder = AddHolder();
        valueHolder.Value = value;
        // The name must not be null. The overloads with CallerArgumentExpression fill it from the
        // argument text when it is omitted.
        valueHolder.Name = Preconditions.NotNull(name);
        return this;
    }
}
