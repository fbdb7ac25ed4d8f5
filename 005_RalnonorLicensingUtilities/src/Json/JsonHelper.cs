/*
 * Shared JSON settings and conversions. Typed reads from a JsonValue return null for a null value
 * and throw ArgumentException on a type mismatch. Parsing accepts trailing commas and matches
 * property names case-insensitively. GetFieldName lowercases a leading run of characters to derive
 * JSON keys from C# member names.
 */
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Encodings.Web;
using Ralnonor.Licensing.Utilities.Common;

namespace Ralnonor.Licensing.Utilities.Json;

public static class JsonHelper {
	private static readonly JsonNodeOptions jsonNodeOptions = new() {
		PropertyNameCaseInsensitive = true
	};

	private static readonly JsonDocumentOptions jsonDocumentOptions = new() {
		AllowTrailingCommas = true
	};

	public static T? GetBase<T>(JsonValue? jsonValue) where T : class {
		if (jsonValue == null) {
			return default;
		}

		if (jsonValue.TryGetValue(out T? value)) {
			return value;
		}

		throw new ArgumentException($"Could not parse {typeof(T)} from {jsonValue}");
	}

	public static T? GetPrimitive<T>(JsonValue? jsonValue) where T : struct {
		if (jsonValue == null) {
			return null;
		}

		if (jsonValue.TryGetValue(out T value)) {
			return value;
		}

		throw new ArgumentException($"Could not parse {typeof(T)} from {jsonValue}");
	}

	public static JsonNode ToJsonNode(string jsonString) {
		var node = JsonNode.Parse(jsonString, jsonNodeOptions, jsonDocumentOptions);
		if (node == null) {
			throw new NullReferenceException("Could not deserialize, root node is null");
		}

		return node;
	}

	public static JsonSerializerOptions CreateToJsonOptions(bool multilined = false) {
		// AllowNamedFloatingPointLiterals lets NaN and the infinities be written as the strings
		// "NaN", "Infinity" and "-Infinity" instead of failing. The relaxed encoder leaves
		// non-ASCII and HTML-sensitive characters unescaped.
		return new JsonSerializerOptions {
			NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
			WriteIndented = multilined,
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
		};
	}

	public static string GetFieldName(string field) {
		int i = 0;
		// With no lowercase letter the loop ends with i equal to the length, so the whole name is
		// lowered, e.g. "ID" gives "id".
		for (; i < field.Length; i++) {
			if (char.IsLower(field[i])) {
				i--;
				MathUtil.ToMax(ref i, 1);
				break;
			}
		}

		var sb = new StringBuilder(field.Length);
		int j = 0;
		for (; j < i; j++) {
			sb.Append(char.ToLower(field[j]));
		}

		return sb.Append(
				field,
				j,
				field.Length - j)
			.ToString();
	}
}
