/*
 * Holds the shared JSON settings and conversions. These are typed reads from JsonValue nodes,
 * parsing of text into a node with case-insensitive property names and trailing commas allowed,
 * and writer options. It also maps C# member names to JSON field names, which both the reader and
 * the writer apply to keys.
 */
using System;
using System.Collections;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Numerics;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Utilities.Common;
using Utilities.Precondition;
using Utilities.Strings;

namespace Domain.Json;


public static class JsonHelper
{
    private static readonly JsonNodeOptions jsonNodeOptions = new()
    {
        PropertyNameCaseInsensitive = true
    };

    private static readonly JsonDocumentOptions jsonDocumentOptions = new()
    {
        AllowTrailingCommas = true
    };

    public static T? GetBase<T>(JsonValue? jsonValue) where T : class
    {
        if (jsonValue == null) return default;
        // Throws rather than returning null when the value exists but holds another type, so a
        // field that is present with the wrong type is never quietly dropped.
        return jsonValue.TryGetValue(out T? value) ? value : throw new ArgumentException($"Could not parse {typeof(T)} from {jsonValue}");
    }
    
    public static T? GetPrimitive<T>(JsonValue? jsonValue) where T : struct
    {
        if (jsonValue == null) return null;
        return jsonValue.TryGetValue(out T value) ? value : throw new ArgumentException($"Could not parse {typeof(T)} from {jsonValue}");
    }
    
    public static string? GetString(JsonValue? jsonValue)
    {
        if (jsonValue == null) return null;
        if (jsonValue.TryGetValue(out string? stringValue))
        {
            return stringValue;
        }

        // Non-string values such as numbers fall back to their ToString text.
        if (jsonValue.TryGetValue(out object? value))
        {
            return value.ToString();
        }
        throw new ArgumentException($"Could not parse string from {jsonValue}");
    }

    public static JsonNode? ToJsonNode(string? jsonString)
    {
        if(jsonString.IsNullOrEmpty()) return null;
        
        // Null or empty text gives null before parsing; the text "null" parses to a null root and
        // becomes an exception here.
        return JsonNode.Parse(jsonString!, jsonNodeOptions, jsonDocumentOptions) ?? throw new NullReferenceException("Could not deserialize, root node is null");
    }
    
    public static JsonSerializerOptions CreateToJsonOptions(bool multilined = false) => new()
    {
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        WriteIndented = multilined,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    public static string GetFieldName(string field)
    {
        int lowerCount = 0;
        // Finds the first lowercase letter, then steps back one and adjusts through MathUtil.ToMax
        // with 1. The capital just before that letter stays upper. With no lowercase letter the
        // loop ends at Length and the whole string is lowered, so "ID" becomes "id".
        for (; lowerCount < field.Length; lowerCount++)
        {
            if (char.IsLower(field[lowerCount]))
            {
                lowerCount--;
                MathUtil.ToMax(ref lowerCount, 1);
                break;
            }
        }

        StringBuilder builder = new(field.Length);
        int i = 0;
        for (; i < lowerCount; i++)
        {
            builder.Append(char.ToLower(field[i]));
        }

        builder.Append(field[i..]);
        return builder.ToString();
    }
    
    
    /// <summary>
    /// Writes the sequence as a JSON array of each DTO's own serialized node.
    /// </summary>
    public static string DtoArrayToJsonString<T>(this IEnumerable<T> enumerable) where T : IJsonDto<T> => JsonSerializer.Create(enumerable.ToArray()).ToJson();
}
