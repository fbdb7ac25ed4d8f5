namespace Domain.Api;

/// <summary>
/// The calculation history; its content passes through from the engine as text.
/// </summary>
public static class GetHistoryApi
{
    public record Result;
}
