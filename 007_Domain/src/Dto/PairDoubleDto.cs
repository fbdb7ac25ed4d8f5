/*
 * Pairs two doubles under the names IP and OOP. It reads and writes JSON using those same names,
 * and Deconstruct lets callers unpack it as (ip, oop).
 */
using Domain.Json;

namespace Domain.Dto;

public record PairDoubleDto
    : IJsonDto<PairDoubleDto>
{
    public PairDoubleDto(double IP, double OOP)
    {
        this.IP = IP;
        this.OOP = OOP;
    }

    public double IP { get; init; }
    public double OOP { get; init; }

    /// <summary>
    /// Both values are read with non-nullable getters, so both keys are expected.
    /// </summary>
    public static PairDoubleDto Parse(JsonDeserializer deserializer)
        => deserializer.Parse(p => new PairDoubleDto(
            p.GetNumber<double>(nameof(IP)),
            p.GetNumber<double>(nameof(OOP)))
        );

    public JsonSerializer ToJsonSerializer()
        => new JsonSerializer()
            .Add(IP, nameof(IP))
            .Add(OOP, nameof(OOP));

    public void Deconstruct(out double IP, out double OOP)
    {
        IP = this.IP;
        OOP = this.OOP;
    }
}
