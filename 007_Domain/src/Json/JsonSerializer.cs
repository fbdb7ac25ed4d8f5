/*
 * Builds JSON by changing a wrapped JsonNode. The parameterless constructor starts an object and
 * Create starts an array. Each Add writes one property, named from the caller's argument
 * expression through GetFieldName, and returns the struct for chaining. Copies of the struct share
 * the same node, so chained calls and discarded return values all write to one tree. Null
 * references and empty nullables are left out rather than written as JSON null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using Utilities.Collection;
using Utilities.Precondition;

namespace Domain.Json;

public readonly struct JsonSerializer
{
    private readonly JsonNode jsonNode;

    public JsonSerializer() : this(new JsonObject()) { }

    public JsonSerializer(JsonNode jsonNode) => this.jsonNode = jsonNode;

    /// <summary>
    /// Each DTO is serialized through its own ToJsonSerializer and its node taken out; a null
    /// element stays a null entry in the array.
    /// </summary>
    public static JsonSerializer Create<T>(T[]? values) where T : IJsonDto<T> => Create(values, v => v?.ToJsonSerializer().jsonNode);

    public static JsonSerializer Create<T>(T[]? values, Func<T,JsonNode?> mapping)
    {
        // A null array gives an empty object, not an array or JSON null.
        if (values == null) return new JsonSerializer();
        return new JsonSerializer(new JsonArray(values.Select(mapping).ToArray()));
    }
    
    /// <summary>
    /// Dictionary keys are written as given, not passed through GetFieldName, which matches
    /// GetDictionary reading them back unchanged.
    /// </summary>
    public JsonSerializer Add<T>(IDictionary<string,T>? value,Func<T, JsonNode?> valueFunc,[CallerArgumentExpression(nameof(value))] string? name = null)
    {
        if (value == null) return this;
        var keyValuePairs = value.Select(kv=> new KeyValuePair<string, JsonNode?>(kv.Key, valueFunc(kv.Value)));
        // name is the literal source text of the argument, so a call like Add(this.Items) derives
        // the key from "this.Items"; pass a plain identifier or an explicit name. JsonObject.Add
        // throws when the key is already present.
        this.JsonObject.Add(JsonHelper.GetFieldName(name!), new JsonObject(keyValuePairs));
        
        return this;
    }
    
    public JsonSerializer AddOptional<T>(IDictionary<string,T>? value, [CallerArgumentExpression(nameof(value))] string? name = null) where T : IJsonDto<T>
    {
        // Leaves out the property entirely when value.IsEmpty() reports so, instead of writing an
        // empty object.
        if (value.IsEmpty()) return this;
        
        return this.Add(value, name);
    }
    
    public JsonSerializer Add<T>(IDictionary<string,T>? value, [CallerArgumentExpression(nameof(value))] string? name = null) where T : IJsonDto<T>
    {
        return this.Add(value, t=> t.ToJsonSerializer().jsonNode, name);
    }
    
    
    public JsonSerializer Add(Guid[]? value, [CallerArgumentExpression(nameof(value))] string? name = null) => this.AddArray(value, v=> JsonValue.Create(v), name);
    
    public JsonSerializer Add(string?[]? value, [CallerArgumentExpression(nameof(value))] string? name = null) => this.AddArray(value, v=> JsonValue.Create(v), name);

    public JsonSerializer Add(bool[]? value, [CallerArgumentExpression(nameof(value))] string? name = null) => this.AddArray(value, v => JsonValue.Create(v), name);

    public JsonSerializer Add(double[]? value, [CallerArgumentExpression(nameof(value))] string? name = null) => this.AddArray(value, v => JsonValue.Create(v), name);
    
    public JsonSerializer Add(int[]? value, [CallerArgumentExpression(nameof(value))] string? name = null) => this.AddArray(value, v => JsonValue.Create(v), name);
    
    public JsonSerializer Add(ulong[]? value, [CallerArgumentExpression(nameof(value))] string? name = null) => this.AddArray(value, v => JsonValue.Create(v), name);
    
    public JsonSerializer Add(decimal[]? value, [CallerArgumentExpression(nameof(value))] string? name = null) => this.AddArray(value, v => JsonValue.Create(v), name);

    /// <summary>
    /// The element is null-checked, so a null entry maps to JSON null without calling
    /// ToJsonSerializer.
    /// </summary>
    public JsonSerializer Add<T>(T[]? value, [CallerArgumentExpression(nameof(value))] string? name = null) where T : IJsonDto<T> => this.AddArray(value, t=> t?.ToJsonSerializer().jsonNode, name);
    
    private JsonSerializer AddArray<T>(T[]? value,Func<T,JsonNode?> mapping,[CallerArgumentExpression(nameof(value))] string? name = null)
    {
        if (value == null) return this;
        // Calling this on a serializer built by Create fails in the JsonObject property, because
        // its node is an array.
        this.JsonObject.Add(JsonHelper.GetFieldName(name!), new JsonArray(value.Select(mapping).ToArray()));
        return this;
    }
    
    public JsonSerializer Add<T>(T? value,[CallerArgumentExpression(nameof(value))] string? name = null) where T : IJsonDto<T>
    {
        if (value == null) return this;
        this.JsonObject.Add(JsonHelper.GetFieldName(name!), value.ToJsonSerializer().jsonNode);
        return this;
    }
    
    public JsonSerializer Add(DateTime value,[CallerArgumentExpression(nameof(value))] string? name = null)
    {
        // Non-nullable values are always written, defaults included; the nullable overloads skip
        // when HasValue is false.
        this.JsonObject.Add(JsonHelper.GetFieldName(name!), value);
        return this;
    }
    
    public JsonSerializer Add(DateTime? value,[CallerArgumentExpression(nameof(value))] string? name = null)
    {
        if (!value.HasValue) return this;
        this.JsonObject.Add(JsonHelper.GetFieldName(name!), value);
        return this;
    }
    
    public JsonSerializer Add(Guid value,[CallerArgumentExpression(nameof(value))] string? name = null)
    {
        this.JsonObject.Add(JsonHelper.GetFieldName(name!), value);
        return this;
    }
    
    public JsonSerializer Add(Guid? value,[CallerArgumentExpression(nameof(value))] string? name = null)
    {
        if (!value.HasValue) return this;
        this.JsonObject.Add(JsonHelper.GetFieldName(name!), value);
        return this;
    }
    
    public JsonSerializer Add(string? value,[CallerArgumentExpression(nameof(value))] string? name = null)
    {
        // A null string is left out, so the reader's GetString returns null for it, the same as
        // for a missing key.
        if (value == null) return this;
        this.JsonObject.Add(JsonHelper.GetFieldName(name!), value);
        return this;
    }
    
    public JsonSerializer Add(bool value,[CallerArgumentExpression(nameof(value))] string? name = null)
    {
        this.JsonObject.Add(JsonHelper.GetFieldName(name!), value);
        return this;
    }
    
    public JsonSerializer Add(bool? value,[CallerArgumentExpression(nameof(value))] string? name = null)
    {
        if (!value.HasValue) return this;
        this.JsonObject.Add(JsonHelper.GetFieldName(name!), value);
        return this;
    }
    
    public JsonSerializer Add(double value,[CallerArgumentExpression(nameof(value))] string? name = null)
    {
        this.JsonObject.Add(JsonHelper.GetFieldName(name!), value);
        return this;
    }
    
    public JsonSerializer Add(double? value,[CallerArgumentExpression(nameof(value))] string? name = null)
    {
        if (!value.HasValue) return this;
        this.JsonObject.Add(JsonHelper.GetFieldName(name!), value);
        return this;
    }
    
    
    public JsonSerializer Add(int value,[CallerArgumentExpression(nameof(value))] string? name = null)
    {
        this.JsonObject.Add(JsonHelper.GetFieldName(name!), value);
        return this;
    }
    
    public JsonSerializer Add(int? value,[CallerArgumentExpression(nameof(value))] string? name = null)
    {
        if (!value.HasValue) return this;
        this.JsonObject.Add(JsonHelper.GetFieldName(name!), value);
        return this;
    }

    /// <summary>
    /// The options are created anew on each call; the relaxed encoder leaves characters such as
    /// &lt; and non-ASCII text unescaped.
    /// </summary>
    public string ToJson(bool multilined = false) => this.jsonNode.ToJsonString(JsonHelper.CreateToJsonOptions(multilined));

    /// <summary>
    /// Casts the node to an object and, through NotNull, throws with "Serializer in wrong mode"
    /// when it is an array; every property Add goes through here.
    /// </summary>
    private JsonObject JsonObject => (this.jsonNode as JsonObject).NotNull("Serializer in wrong mode");
}
