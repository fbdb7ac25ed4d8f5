/*
 * Builds a payout-and-rake record from a solver task, and returns null rather than an object when
 * both parts turn out empty. It reads and writes the record as JSON under the keys "Places" and
 * "Rake".
 */
using Domain.Dto;
using Domain.Json;

namespace Domain.InternalApi.Payouts;

public record PayoutsInfoDto : IJsonDto<PayoutsInfoDto>
{
    public string Places { get; init; }
    public RakeDto Rake { get; init; }

    public static PayoutsInfoDto Create(SolverTaskDto solverTaskDto)
    {
        if (solverTaskDto is null) return null;

        var places = solverTaskDto.Payouts?.Places;
        var rakeOriginal = solverTaskDto.Rake;
        // Copies Amount and Cap into a new RakeDto, so the result holds its own rake object and
        // not the solver task's.
        RakeDto rake = rakeOriginal switch
        {
            null => null,
            _ => new RakeDto { Amount = rakeOriginal.Amount, Cap = rakeOriginal.Cap }
        };
        return Create(places, rake);
    }

    public static PayoutsInfoDto Create(string places, RakeDto rake)
    {
        var isPlacesEmpty = places is null or "";
        // A null rake counts as empty, and so does one whose IsEmpty is true; only IsEmpty false
        // keeps it. Example: places "" with a null rake returns null, while places "abc" with an
        // empty rake gives Places "abc" and Rake null.
        var isRakeEmpty = rake?.IsEmpty != false;
        if (isPlacesEmpty && isRakeEmpty) return null;

        return new PayoutsInfoDto
        {
            Places = isPlacesEmpty
                ? null
                : places,
            Rake = isRakeEmpty
                ? null
                : rake
        };
    }

    public static PayoutsInfoDto Parse(JsonDeserializer deserializer) =>
        deserializer.Parse<PayoutsInfoDto>(parse => new PayoutsInfoDto
        {
            Places = parse.GetString("Places"),
            Rake = parse.GetDto<RakeDto>("Rake")
        });

    public JsonSerializer ToJsonSerializer() =>
        new JsonSerializer()
            .Add(Places, "Places")
            .Add(Rake, "Rake");
}
