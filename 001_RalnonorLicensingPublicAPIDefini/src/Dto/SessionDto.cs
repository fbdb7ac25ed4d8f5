/*
 * Describes a session: its id, its license and subscription types, its add-on names and an
 * optional ICM flag, with JSON conversion in both directions. LoginResultDto nests it as Session.
 * SessionId is the Guid type that the API's session-based methods take.
 */
using Ralnonor.Licensing.Utilities.Json;

namespace Ralnonor.Licensing.PublicAPI.Definition.Api.Dto
{
    public class SessionDto : IJsonDto<SessionDto>
    {
        public Guid SessionId { get; init; }
        public string? LicenseType { get; init; }
        public string? MelrarelSubscriptionType { get; init; }
        public string[]? MelrarelAddons { get; init; }
        /// <summary>
        /// A nullable bool read with GetBoolNullable, so it can hold null as well as true or false.
        /// </summary>
        public bool? IsIcmAllowed { get; init; }

        /// <summary>
        /// Shows only the id and the two type strings. The add-ons and the ICM flag are left out.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(this.SessionId)}: {SessionId}, {nameof(this.LicenseType)}: {LicenseType}, {nameof(this.MelrarelSubscriptionType)}: {MelrarelSubscriptionType}";
        }

        /// <summary>
        /// The id is read with GetGuid and the add-ons with GetStringArray. The add-on array may
        /// therefore be null, just as the string fields may.
        /// </summary>
        public static SessionDto Parse(JsonDeserializer deserializer)
        {
            return new SessionDto
            {
                SessionId = deserializer.GetGuid("sessionId"),
                LicenseType = deserializer.GetString("licenseType"),
                MelrarelSubscriptionType = deserializer.GetString("melrarelSubscriptionType"),
                MelrarelAddons = deserializer.GetStringArray("melrarelAddons"),
                IsIcmAllowed = deserializer.GetBoolNullable("isIcmAllowed")
            };
        }

        public JsonSerializer ToJsonSerializer()
        {
            var serializer = new JsonSerializer();
            serializer = serializer.Add(this.SessionId, nameof(this.SessionId));
            serializer = serializer.Add(this.LicenseType, nameof(this.LicenseType));
            serializer = serializer.Add(this.MelrarelSubscriptionType, nameof(this.MelrarelSubscriptionType));
            serializer = serializer.Add(this.MelrarelAddons, nameof(this.MelrarelAddons));
            serializer = serializer.Add(this.IsIcmAllowed, nameof(this.IsIcmAllowed));
            return serializer;
        }
    }
}
