using Utilities.Strings;

namespace Domain.InternalApi.User;

/// <summary>
/// Subscription tier; order fixes the integer values, with None as default.
/// </summary>
public enum MelrarelSubscriptionType
{
    None,
    Basic,
    Pro,
    Nitro
}
