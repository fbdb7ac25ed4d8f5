namespace Domain.Api;

/// <summary>
/// The engine's configuration; its content passes through from the engine as text.
/// </summary>
public static class GetConfigurationApi
{
    public record Result;
}
