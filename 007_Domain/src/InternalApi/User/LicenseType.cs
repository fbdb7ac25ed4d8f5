namespace Domain.InternalApi.User
{
    #region Enums
    /// <summary>
    /// Licence level, Demo being the default zero value; each member maps to a text code in Licenses below.
    /// </summary>
    public enum LicenseType
    {
        Demo,
        Basic,
        Pro,
        Nitro,
        Service
    }

    public static class LicenseTypeExtentions
    {
        /// <summary>
        /// Pairs every member with its text code; add an entry here whenever a member is added.
        /// </summary>
        public static readonly Utilities.Common.EnumMeta<LicenseType> Licenses = new(
            (LicenseType.Demo, "Demo"),
            (LicenseType.Basic, "Basic"),
            (LicenseType.Pro, "Pro"),
            (LicenseType.Nitro, "Nitro"),
            (LicenseType.Service, "Service")
        );

        /// <summary>
        /// Returns the text code from Licenses, not the numeric value of the member.
        /// </summary>
        public static string Code(this LicenseType licenseType) => Licenses.Code(licenseType);
    }
    #endregion
}
