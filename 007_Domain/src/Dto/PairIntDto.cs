/*
 * Pairs two integers named IP and OOP. It mirrors the double pair: JSON is read and written under
 * the same names, and the pair can be unpacked by deconstruction.
 */
using Domain.Json;

namespace Domain.Dto;

public record PairIntDto
    : IJsonDto<PairIntDto>
{
    public PairIntDto(int IP, int OOP)
    {
        this.IP = IP;
        this.OOP = OOP;
    }

    public int IP { get; init; }
    public int OOP { get; init; }

    public static PairIntDto Parse(JsonDeserializer deserializer)
        => deserializer.Parse(p => new PairIntDto(
            p.GetNumber<int>(nameof(IP)),
            p.GetNumber<int>(nameof(OOP)))
        );

    public JsonSerializer ToJsonSerializer()
        => new JsonSerializer()
            .Add(IP, nameof(IP))
            .Add(OOP, nameof(OOP));

    public void Deconstruct(out int IP, out int OOP)
    {
        IP = this.IP;
        OOP = this.OOP;
    }
}
