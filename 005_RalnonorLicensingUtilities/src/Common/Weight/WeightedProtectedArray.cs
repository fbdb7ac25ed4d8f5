/*
 * Accumulates weighted arrays element by element. The first non-null input sizes Content, null
 * inputs are ignored, and ToArray returns null until something has been consumed.
 */
namespace Ralnonor.Licensing.Utilities.Common.Weight;

public struct WeightedProtectedArray<T>
	where T : System.Numerics.IBinaryFloatingPointIeee754<T>
{
	public WeightedProtected<T>[]? Content { get; private set; }

	public void Consume(T[]? content, T weight)
	{
		if (content == null) return;
		Content ??= new WeightedProtected<T>[content.Length];
		// Later inputs must be at least as long as the first.
		for (var i = 0; i < Content.Length; i++)
			Content[i] += WeightedProtected<T>.FromAvg(content[i], weight);
	}

	public T[]? ToArray()
	{
		var content = this.Content;
		return content == null ? null : content.ToArray();
	}

	public override string ToString() => Strings.ToStringHelper.Create(this)
		.AddValue(Content)
		.ToString();
}
