/*
 * Builds a JsonObject through chained Add calls. CallerArgumentExpression captures the argument's
 * source text, which GetFieldName turns into the key. The null-checking overloads skip the member
 * entirely when the value is null, so the reading side sees a missing key and falls back to
 * default, while the plain value overloads always write. Nested DTOs are embedded by taking the
 * JsonObject from each one's own ToJsonSerializer. The struct only holds a reference to that
 * object, so every copy returned by Add writes into the same JsonObject that ToJson renders.
 */
using System.Numerics;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Runtime.CompilerServices;

namespace Ralnonor.Licensing.Utilities.Json;

public readonly struct JsonSerializer {
	private readonly JsonObject jsonObject;

	/// <summary>
	/// This constructor gives new JsonSerializer() a fresh object, whereas default(JsonSerializer)
	/// holds a null jsonObject and fails on its first Add.
	/// </summary>
	public JsonSerializer() : this(new JsonObject()) { }

	public JsonSerializer(JsonObject jsonObject) {
		this.jsonObject = jsonObject;
	}

	public JsonSerializer Add<T>(IDictionary<string, T>? value, Func<T, JsonNode?> valueFunc,
		[CallerArgumentExpression(nameof(value))] string? name = null) {
		if (value == null) {
			return this;
		}

		// Dictionary keys are used exactly as given and are not passed through GetFieldName.
		var keys = value.Select(kv =>
			new KeyValuePair<string, JsonNode?>(kv.Key, valueFunc(kv.Value)));
		// JsonObject.Add throws ArgumentException for a key that already exists, so two arguments
		// that map to the same key make the second Add fail.
		jsonObject.Add(JsonHelper.GetFieldName(name!), new JsonObject(keys));
		return this;
	}

	public JsonSerializer Add<T>(IDictionary<string, T>? value,
		[CallerArgumentExpression(nameof(value))] string? name = null) where T : IJsonDto<T> {
		return Add(value, t => t.ToJsonSerializer().jsonObject, name);
	}

	public JsonSerializer Add(Guid[]? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		return AddArray(value, v => JsonValue.Create(v), name);
	}

	public JsonSerializer Add(string[]? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		return AddArray(value, v => JsonValue.Create(v), name);
	}

	public JsonSerializer Add(double[]? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		return AddArray(value, v => JsonValue.Create(v), name);
	}

	public JsonSerializer Add(int[]? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		return AddArray(value, v => JsonValue.Create(v), name);
	}

	public JsonSerializer Add(ulong[]? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		return AddArray(value, v => JsonValue.Create(v), name);
	}

	public JsonSerializer Add<T>(T[]? value, [CallerArgumentExpression(nameof(value))] string? name = null)
		where T : IJsonDto<T> {
		// Null elements become JSON null instead of being dropped, which keeps the array positions
		// intact.
		return AddArray(value, t => t == null ? null : t.ToJsonSerializer().jsonObject, name);
	}

	private JsonSerializer AddArray<T>(T[]? value, Func<T, JsonNode?> mapping,
		[CallerArgumentExpression(nameof(value))] string? name = null) {
		// A null array adds no key at all, while an empty array writes [].
		if (value == null) {
			return this;
		}

		var array = new JsonArray(value.Select(mapping).ToArray());
		jsonObject.Add(JsonHelper.GetFieldName(name!), array);
		return this;
	}

	public JsonSerializer Add<T>(T value, [CallerArgumentExpression(nameof(value))] string? name = null)
		where T : IJsonDto<T> {
		// For a value type T this check never succeeds, so the member is always written.
		if (value == null) {
			return this;
		}

		jsonObject.Add(JsonHelper.GetFieldName(name!), value.ToJsonSerializer().jsonObject);
		return this;
	}

	public JsonSerializer Add(DateTime value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		// DateTime goes through the implicit JsonNode conversion and is written in
		// System.Text.Json's ISO 8601 form, which GetDateTime can read back.
		jsonObject.Add(JsonHelper.GetFieldName(name!), value);
		return this;
	}

	public JsonSerializer Add(DateTime? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		if (!value.HasValue) {
			return this;
		}

		jsonObject.Add(JsonHelper.GetFieldName(name!), value);
		return this;
	}

	public JsonSerializer Add(Guid value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		jsonObject.Add(JsonHelper.GetFieldName(name!), value);
		return this;
	}

	public JsonSerializer Add(Guid? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		if (!value.HasValue) {
			return this;
		}

		jsonObject.Add(JsonHelper.GetFieldName(name!), value);
		return this;
	}

	public JsonSerializer Add(string? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		if (value == null) {
			return this;
		}

		jsonObject.Add(JsonHelper.GetFieldName(name!), value);
		return this;
	}

	public JsonSerializer Add(bool value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		jsonObject.Add(JsonHelper.GetFieldName(name!), value);
		return this;
	}

	public JsonSerializer Add(bool? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		if (!value.HasValue) {
			return this;
		}

		jsonObject.Add(JsonHelper.GetFieldName(name!), value);
		return this;
	}

	public JsonSerializer Add(double value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		// Non-finite doubles are accepted here; they are written as strings only because ToJson
		// uses options that allow named literals.
		jsonObject.Add(JsonHelper.GetFieldName(name!), value);
		return this;
	}

	public JsonSerializer Add(double? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		if (!value.HasValue) {
			return this;
		}

		jsonObject.Add(JsonHelper.GetFieldName(name!), value);
		return this;
	}

	public JsonSerializer Add(int value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		jsonObject.Add(JsonHelper.GetFieldName(name!), value);
		return this;
	}

	public JsonSerializer Add(int? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
		if (!value.HasValue) {
			return this;
		}

		jsonObject.Add(JsonHelper.GetFieldName(name!), value);
		return this;
	}

	public string ToJson(bool multilined = false) {
		// The options are rebuilt on every call, and the output is compact unless multilined is
		// true.
		var options = JsonHelper.CreateToJsonOptions(multilined);
		return jsonObject.ToJsonString(options);
	}
}
