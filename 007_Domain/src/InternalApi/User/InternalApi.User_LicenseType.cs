using Utilities.Strings;

namespace Domain.InternalApi.User;

/// <summary>
/// License tier; Demo is the default zero value.
/// </summary>
public enum LicenseType
{
    Demo,
    Basic,
    Pro,
    Nitro,
    Service
}
