/*
 * Carries the port the local service listens on, with JSON conversion in both directions and a
 * readable ToString.
 */
using Ralnonor.Licensing.Utilities.Json;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.PublicAPI.Local.Service.Communication;

public class StartupInfoDto : IJsonDto<StartupInfoDto>
{
    public StartupInfoDto(int portNumber)
    {
        PortNumber = portNumber;
    }

    public int PortNumber { get; }

    /// <summary>
    /// Reads the key portNumber as an int and passes it to the constructor; the instance cannot
    /// change afterwards.
    /// </summary>
    public static StartupInfoDto Parse(JsonDeserializer deserializer) =>
        new(deserializer.GetNumber<int>("portNumber"));

    public JsonSerializer ToJsonSerializer() =>
        new JsonSerializer().Add(PortNumber, nameof(PortNumber));

    public override string ToString() =>
        ToStringHelper.Create(this)
                      .Add(PortNumber, nameof(PortNumber))
                      .ToString();
}
