/*
 * Defines the request and response payloads for a batch calculation call. Input carries a string
 * and a compound task key, and Result carries an array of solver descriptors. Each record builds
 * itself from a JsonDeserializer through a static lambda and writes itself by chaining Add calls
 * on a JsonSerializer, using the same field names both ways. ToString gives the JSON form.
 */
using Domain.Json;

namespace Domain.Api;

using Dto;


public static class CalculateBatchApi
{
    public record Input : IJsonDto<Input>
    {
        public required string Flops { get; init; }
        public required CompoundTaskKeyDto Key { get; init; }

        public static Input Parse(JsonDeserializer deserializer) =>
            deserializer.Parse(static p => new Input
                                           {
                                               Flops = p.GetString("Flops"),
                                               Key = p.GetDto<CompoundTaskKeyDto>("Key"),
                                           });

        public JsonSerializer ToJsonSerializer()
        {
            var js = new JsonSerializer();
            // Each Add result is kept and used for the next call, so both fields end up in the
            // returned serializer.
            js = js.Add(Flops, "Flops");
            js = js.Add(Key, "Key");
            return js;
        }

        public override string ToString() => this.ToJson();
    }


    public record Result :IJsonDto<Result>
    {
        /// <summary>
        /// This member is not marked required, unlike Input's members, so code that builds a Result
        /// can leave it unset.
        /// </summary>
        public SolverStaticDto[] Solvers { get; init; }

        public static Result Parse(JsonDeserializer deserializer) =>
            deserializer.Parse(static p => new Result
                                           {
                                               Solvers = p.GetDtoArray<SolverStaticDto>("Solvers"),
                                           });

        public JsonSerializer ToJsonSerializer() =>
            new JsonSerializer().Add(Solvers, "Solvers");

        public override string ToString() => this.ToJson();
    }
}
