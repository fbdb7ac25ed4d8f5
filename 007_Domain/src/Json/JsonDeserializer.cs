/*
 * Reads typed values out of JSON text or a JsonNode. A JsonDeserializer holds the parsed node and,
 * when built from text, the text too; Parse hands both to a Parser. Each Parser getter looks up
 * one property and converts it, building child JsonDeserializers for nested objects, arrays and
 * dictionaries. Every getter goes through GetByNode, so a missing key and a JSON null both come
 * back as default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Text;
using System.Text.Json.Nodes;
using Utilities.Common;
using Utilities.Precondition;
using Utilities.Strings;
namespace Domain.Json;

public readonly struct JsonDeserializer
{
    private readonly JsonNode? jsonObject;
    private readonly string? json;

    public JsonDeserializer(JsonNode? jsonObject)
    {
        this.json = null;
        this.jsonObject = jsonObject;
    }

    /// <summary>
    /// Parses first, then keeps the text so errors raised while reading can be given it; null or
    /// empty text yields a null node.
    /// </summary>
    public JsonDeserializer(string? json) : this(JsonHelper.ToJsonNode(json)) => this.json = json;

    public T? Parse<T>(Func<Parser, T> mapper)
    {
        // With no node, as from null or empty text, the mapper is never called and default is
        // returned.
        return this.jsonObject != null ? mapper(new Parser(this.jsonObject, this.json)) : default;
    }

    public static implicit operator JsonDeserializer(string? json) => new(json);

    /// <summary>
    /// Goes through ToString and then the string conversion above, so the value is parsed as JSON
    /// text.
    /// </summary>
    public static implicit operator JsonDeserializer(ToStringable json) => json.ToString();
    
    public readonly record struct Parser(JsonNode? JsonObject, string? Json)
    {
        public JsonDeserializer GetChild(string name)
        {
            return this.GetByNode(name, v => new JsonDeserializer(v));
        }

        public Dictionary<string, T>? GetDictionary<T>(string name, Func<JsonDeserializer, T> valueFunc)
        {
            return this.GetByNode(name,
                n =>
                {
                    return n.AsObject().ToDictionary(kv=> kv.Key, kv => valueFunc(new JsonDeserializer(kv.Value)));
                });
        }

        public Dictionary<string, T>? GetDtoDictionary<T>(string name) where T : IJsonDto<T> => this.GetDictionary(name, d => T.Parse(d));
        
        public Guid[]? GetGuidArray(string name)
        {
            return this.GetPrimitiveArray<Guid>(name);
        }
        
        public string?[]? GetStringArray(string name)
        {
            // Uses GetBase<string>, so an element that is a number or boolean throws, unlike
            // GetString, which falls back to the value's text.
            return this.GetArray(name, v => JsonHelper.GetBase<string>(v.AsValue()));
        }
        
        public bool[]? GetBoolArray(string name)
        {
            return this.GetPrimitiveArray<bool>(name);
        }

        private T[]? GetPrimitiveArray<T>(string name) where T : struct
        {
            return this.GetArray(name, v => JsonHelper.GetPrimitive<T>(v.AsValue()) ?? default);
        }

        public T[]? GetNumberArray<T>(string name) where T : struct, INumber<T> =>
            this.GetArray(name, v => JsonHelper.GetPrimitive<T>(v.AsValue()) ?? default);

        public T[]? GetDtoArray<T>(string name) where T : IJsonDto<T> => this.GetArray(name,v => v == null ? default : T.Parse(new JsonDeserializer(v)));
        
        public T[]? GetDtoArray<T>(string name,Func<JsonDeserializer, T> mapping) => this.GetArray(name,v => mapping(new JsonDeserializer(v)));

        private T[]? GetArray<T>(string name, Func<JsonNode, T> mapping)
        {
            // Null elements skip the mapping and become default(T); a node that is not an array
            // makes AsArray throw, and GetByNode rethrows that.
            return this.GetByNode(name, n => n.AsArray().Select(b => b != null ? mapping(b) : default).ToArray());
        }

        public T? GetDto<T>(string name) where T : IJsonDto<T> =>
            this.GetByNode(name, n => T.Parse(new JsonDeserializer(n)));

        public DateTime GetDateTime(string name) => this.GetPrimitive<DateTime>(name);
        public DateTime? GetDateTimeNullable(string name) => this.GetPrimitiveNullable<DateTime>(name);

        public Guid GetGuid(string name) => this.GetPrimitive<Guid>(name);
        public Guid? GetGuidNullable(string name) => this.GetPrimitiveNullable<Guid>(name);

        public string? GetString(string name) => this.GetByValue(name, JsonHelper.GetString);

        public bool GetBool(string name) => this.GetPrimitive<bool>(name);
        public bool? GetBoolNullable(string name) => this.GetPrimitiveNullable<bool>(name);

        /// <summary>
        /// A missing key and a JSON null both give default(T) here; the Nullable variant tells them
        /// apart.
        /// </summary>
        private T GetPrimitive<T>(string name) where T : struct => this.GetPrimitiveNullable<T>(name) ?? default;

        private T? GetPrimitiveNullable<T>(string name) where T : struct =>
            this.GetByValue(name, JsonHelper.GetPrimitive<T>);
        
        public T GetNumber<T>(string name) where T : struct, INumber<T> => this.GetNumberNullable<T>(name) ?? default;
        public T? GetNumberNullable<T>(string name) where T : struct, INumber<T> => this.GetByValue(name, JsonHelper.GetPrimitive<T>);
        
        private T? GetByValue<T>(string name, Func<JsonValue, T?> mapping) => this.GetByNode(name, n => mapping(n.AsValue()));

        private T? GetByNode<T>(string? name, Func<JsonNode, T?> mapping)
        {
            try
            {
                JsonObject.NotNull();
                if (name == null) return mapping(this.JsonObject!);
                
                // Applies the same GetFieldName conversion that JsonSerializer uses on write, so
                // keys written from a member name are found again from that name.
                string realName = JsonHelper.GetFieldName(name);
                
                // A missing key and an explicit JSON null both give default without calling
                // mapping; nodes parsed through ToJsonNode match keys case-insensitively.
                return this.JsonObject!.AsObject().ContainsKey(realName) ? this.JsonObject[realName] is {} b ? mapping(b) : default : default;
            }
            catch (Exception e)
            {
                // Nested reads run inside mapping, so an exception from a child deserializer,
                // which holds no text, also passes this catch and reaches AddData with this
                // parser's text; the bare throw keeps the stack.
                e.AddData(this.Json,"Json");
                throw;
            }
        }
    }
}
