/*
 * Holds tournament settings: a required Distribution array plus optional Mode, Chips, Players and
 * Bounties. Parse and ToJsonSerializer read and write the same property names, so a serialized
 * instance parses back field for field. Equality and hashing are overridden so that Distribution
 * is compared through EqualsHelper rather than by the record's default array reference check.
 */
using System;
using Domain.Json;
using Utilities.Comparator.Equality;
using Utilities.Strings;

namespace Domain.Dto;

public record MttSettingsDto
    : IJsonDto<MttSettingsDto>
    , IMultilined
{
    public int? Mode { get; init; }
    /// <summary>
    /// Has no default and is read with GetNumberArray rather than a nullable getter, unlike the
    /// optional fields.
    /// </summary>
    public double[] Distribution { get; init; }
    public double? Chips { get; init; } = null;
    public int? Players { get; init; } = null;
    public double? Bounties { get; init; } = null;

    public static MttSettingsDto Parse(JsonDeserializer deserializer)
        => deserializer.Parse(p => new MttSettingsDto
        {
            Mode = p.GetNumberNullable<int>(nameof(Mode)),
            Distribution = p.GetNumberArray<double>(nameof(Distribution)),
            Chips = p.GetNumberNullable<double>(nameof(Chips)),
            Players = p.GetNumberNullable<int>(nameof(Players)),
            Bounties = p.GetNumberNullable<double>(nameof(Bounties)),
        });

    public JsonSerializer ToJsonSerializer()
        => new JsonSerializer()
            .Add(Mode, nameof(Mode))
            .Add(Distribution, nameof(Distribution))
            .Add(Chips, nameof(Chips))
            .Add(Players, nameof(Players))
            .Add(Bounties, nameof(Bounties));

    /// <summary>
    /// Returns true at once for the same instance. Otherwise all five fields must match, with
    /// Distribution compared through EqualsHelper so it agrees with GetHashCode.
    /// </summary>
    public virtual bool Equals(MttSettingsDto? other)
        => other is not null
            && (ReferenceEquals(this, other)
                || EqualsHelper.Create()
                    .Compare(Mode, other.Mode)
                    .Compare(Distribution, other.Distribution)
                    .Compare(Chips, other.Chips)
                    .Compare(Players, other.Players)
                    .Compare(Bounties, other.Bounties)
                    .Result);

    /// <summary>
    /// The hash uses the Distribution content, so equal settings built from separate arrays hash
    /// alike.
    /// </summary>
    public override int GetHashCode()
        => HashCode.Combine(Mode, EqualsHelper.GetHashCodeEnumerable(Distribution), Chips, Players, Bounties);

    /// <summary>
    /// The prefix is passed to MultilineHelper, which is how nested output gets indented.
    /// </summary>
    public string ToStringMultiline(string prefix = "")
        => MultilineHelper.Create(nameof(MttSettingsDto), prefix)
            .Add(Mode, nameof(Mode))
            .Add(Distribution, nameof(Distribution))
            .Add(Chips, nameof(Chips))
            .Add(Players, nameof(Players))
            .Add(Bounties, nameof(Bounties))
            .ToString();

    /// <summary>
    /// Replaces the record's generated ToString with compact single-line JSON.
    /// </summary>
    public override string ToString()
        => this.ToJson(multilined: false);
}
