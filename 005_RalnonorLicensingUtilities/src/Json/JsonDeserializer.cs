/*
 * Reads typed values from a JsonNode by member name, turning each name into a key with
 * JsonHelper.GetFieldName. Every getter goes through GetByNode. It returns default when the key is
 * absent or holds JSON null, and otherwise passes the child to a mapping; a null name maps the
 * current node itself. The non-nullable primitive getters turn a missing or null member into
 * default, while the Nullable forms keep null. Nested objects are wrapped in new deserializers or
 * handed to T.FromJson.
 */
using System.Numerics;
using System.Text.Json.Nodes;
using System.Runtime.CompilerServices;

namespace Ralnonor.Licensing.Utilities.Json;

public readonly struct JsonDeserializer {
	private readonly JsonNode jsonObject;
	private readonly string? json;

	public JsonDeserializer(JsonNode jsonObject) {
		json       = null;
		this.jsonObject = jsonObject;
	}

	/// <summary>
	/// The node parsed here looks up properties case-insensitively, so a key from GetFieldName
	/// matches the JSON in any casing; a node passed to the other constructor keeps its own
	/// options.
	/// </summary>
	public JsonDeserializer(string json) : this(JsonHelper.ToJsonNode(json)) {
		this.json = json;
	}

	public JsonDeserializer GetChild(string name) {
		return GetByNode<JsonDeserializer>(name, v => new JsonDeserializer(v));
	}

	public Dictionary<string, T> GetDictionary<T>(string name, Func<JsonDeserializer, T> valueFunc) {
		return GetByNode(name,
			n => n.AsObject()
				.ToDictionary(
					kv => kv.Key,
					kv => valueFunc(new JsonDeserializer(kv.Value!))));
	}

	public Guid[] GetGuidArray(string name) {
		return GetPrimitiveArray<Guid>(name);
	}

	public string[] GetStringArray(string name) {
		return GetArray(name, v => JsonHelper.GetBase<string>(v.AsValue())!);
	}

	public bool[] GetBoolArray(string name) {
		return GetPrimitiveArray<bool>(name);
	}

	/// <summary>
	/// GetPrimitive yields null only for a null value, so the ?? default is a fallback; an element
	/// of the wrong type throws ArgumentException.
	/// </summary>
	private T[] GetPrimitiveArray<T>(string name) where T : struct {
		return GetArray(name, v => JsonHelper.GetPrimitive<T>(v.AsValue()) ?? default);
	}

	public T[] GetNumberArray<T>(string name) where T : struct, INumber<T> {
		return GetArray(name, v => JsonHelper.GetPrimitive<T>(v.AsValue()) ?? default);
	}

	public T[] GetDtoArray<T>(string name) where T : IJsonDto<T> {
		return GetArray(name, v => T.FromJson(v));
	}

	/// <summary>
	/// JSON null elements become default(T). For example, GetBoolArray on [true,null] gives
	/// [true,false], while string and DTO arrays keep null.
	/// </summary>
	private T[] GetArray<T>(string name, Func<JsonNode, T> mapping) {
		return GetByNode(name,
			n => n.AsArray()
				.Select(a => a == null ? default : mapping(a))
				.ToArray()!);
	}

	public T GetDto<T>(string name) where T : IJsonDto<T> {
		return GetByNode(name, T.FromJson);
	}

	public DateTime GetDateTime(string name) {
		return GetPrimitive<DateTime>(name);
	}

	public DateTime? GetDateTimeNullable(string name) {
		return GetPrimitiveNullable<DateTime>(name);
	}

	public Guid GetGuid(string name) {
		return GetPrimitive<Guid>(name);
	}

	public Guid? GetGuidNullable(string name) {
		return GetPrimitiveNullable<Guid>(name);
	}

	public string? GetString(string name) {
		return GetByValue(name, JsonHelper.GetBase<string>);
	}

	public bool GetBool(string name) {
		return GetPrimitive<bool>(name);
	}

	public bool? GetBoolNullable(string name) {
		return GetPrimitiveNullable<bool>(name);
	}

	/// <summary>
	/// A missing key, JSON null and an actual false all read as false here, so callers that need to
	/// tell them apart use the Nullable getter.
	/// </summary>
	private T GetPrimitive<T>(string name) where T : struct {
		return GetPrimitiveNullable<T>(name) ?? default;
	}

	private T? GetPrimitiveNullable<T>(string name) where T : struct {
		return GetByValue(name, JsonHelper.GetPrimitive<T>);
	}

	public T GetNumber<T>(string name) where T : struct, INumber<T> {
		return GetNumberNullable<T>(name) ?? default;
	}

	public T? GetNumberNullable<T>(string name) where T : struct, INumber<T> {
		return GetByValue(name, JsonHelper.GetPrimitive<T>);
	}

	private T GetByValue<T>(string name, Func<JsonValue, T> mapping) {
		// AsValue throws when the child is an object or array, e.g. GetString on a nested object.
		return GetByNode(name, node => mapping(node.AsValue())!);
	}

	private T GetByNode<T>(string? name, Func<JsonNode, T> mapping) {
		if (name == null) {
			return mapping(jsonObject);
		}

		var fieldName = JsonHelper.GetFieldName(name);
		// AsObject throws InvalidOperationException when the current node is an array or a plain
		// value rather than an object.
		if (!jsonObject.AsObject().ContainsKey(fieldName)) {
			return default!;
		}

		var child = jsonObject[fieldName];
		if (child == null) {
			return default!;
		}

		return mapping(child);
	}

	/// <summary>
	/// Parsing runs at conversion time, so invalid JSON throws where the string is passed.
	/// </summary>
	public static implicit operator JsonDeserializer(string json) {
		return new JsonDeserializer(json);
	}
}
