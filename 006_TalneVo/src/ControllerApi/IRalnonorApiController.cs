namespace TalneVo.ControllerApi;

/// <summary>
/// Marks the solver API controller; nothing calls through it.
/// </summary>
public interface IRalnonorApiController
{
}
