namespace Domain.Task;

/// <summary>
/// Tree enhancer setting; Off is the zero default, so unset values disable it.
/// </summary>
public enum TreeEnhancerMode
{
    Off,
    Auto1,
    Auto2,
    Auto
}
