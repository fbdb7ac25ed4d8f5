/*
 * Maps enum values to string codes in both directions from pairs given at construction, and
 * lookups give defaults instead of throwing for unknown codes or values.
 */
namespace Utilities.Common;

using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using Utilities.Precondition;

public class EnumMeta<T> where T : struct, Enum
{
	public ImmutableArray<T> Values { get; }
	private readonly ImmutableDictionary<string, T> byName;
	private readonly ImmutableDictionary<T, string> byValue;

	public EnumMeta(params (T, string)[] values)
	{
		// Validation reads Enum.GetValues and member names, so it runs only where dynamic code is
		// supported and is skipped otherwise, as under native AOT.
		if (RuntimeFeature.IsDynamicCodeSupported)
			Validate(values);
		// ToImmutableDictionary throws on a repeated key, so duplicate codes or duplicate values
		// fail here.
		byName = values.ToImmutableDictionary(t => t.Item2, t => t.Item1);
		byValue = values.ToImmutableDictionary(t => t.Item1, t => t.Item2);
		Values = values.Select(v => v.Item1).ToImmutableArray();
	}

	public T Parse(string code) => code != null ? byName.GetValueOrDefault(code) : default;

	public T? TryParse(string code) => code != null && byName.TryGetValue(code, out var value) ? value : null;

	public string Code(T value) => byValue.GetValueOrDefault(value);

	public string Code(T? value) => value.HasValue ? Code(value.Value) : null;

	public int Count => Values.Length;

	/// <summary>
	/// Requires exactly one pair per declared member, in Enum.GetValues order, with each code equal
	/// to the member's name.
	/// </summary>
	private static void Validate((T, string)[] values)
	{
		var declaredValues = Enum.GetValues<T>();
		Preconditions.EqualFast(values.Length, declaredValues.Length, "values.Length");
		for (var index = 0; index < values.Length; index++)
		{
			var (value, name) = values[index];

			Preconditions.Equal(value.ToString(), name, "value.ToString()");

			Preconditions.Equal(value, declaredValues[index], nameof(value));
		}
	}
}
