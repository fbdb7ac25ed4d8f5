namespace Domain.InternalApi.User
{
    #region Enums
    /// <summary>
    /// Subscription level; the order fixes the integer values, with None as default; each member maps
    /// to a text code in MelrarelSubscriptions below.
    /// </summary>
    public enum MelrarelSubscriptionType
    {
        None,
        Basic,
        Pro,
        Nitro
    }

    public static class MelrarelSubscriptionTypeExtentions
    {
        /// <summary>
        /// Pairs every member with its text code; a new enum member needs an entry here or Code has
        /// nothing to return for it.
        /// </summary>
        public static readonly Utilities.Common.EnumMeta<MelrarelSubscriptionType> MelrarelSubscriptions = new(
            (MelrarelSubscriptionType.None, "None"),
            (MelrarelSubscriptionType.Basic, "Basic"),
            (MelrarelSubscriptionType.Pro, "Pro"),
            (MelrarelSubscriptionType.Nitro, "Nitro")
        );

        /// <summary>
        /// Looks the code up in MelrarelSubscriptions rather than using the enum's numeric value.
        /// </summary>
        public static string Code(this MelrarelSubscriptionType melrarelSubscriptionType) => MelrarelSubscriptions.Code(melrarelSubscriptionType);
    }
    #endregion
}
