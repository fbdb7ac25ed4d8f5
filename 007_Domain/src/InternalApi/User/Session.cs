/*
 * Describes a logged-in platform session: its id, user, last activity time, license and
 * subscription type, addons and an optional ICM flag. Parse builds the record from JSON, and
 * ToJsonSerializer writes it out. Both carry the two enums as text codes through the Extentions
 * helpers, not as raw enum values. Code() gives a short label for the session.
 */
using Domain.Json;
using System;
using System.Text.Json.Serialization;
using Utilities.Collection;

namespace Domain.InternalApi.User
{

  /** <summary>
    Usuario logeado en la plataforma
    </summary> */
  public record Session: IJsonDto<Session>
  {
    /// <summary>
    /// Code() takes the first eight hex digits of this Guid's default string form and adds the
    /// user's email in brackets. When User is null the brackets are empty.
    /// </summary>
    public Guid Id { get; init; }
    public GarritoUser User { get; init; }
    public DateTime ActivityDate { get; init; }
    /// <summary>
    /// These converter attributes only affect System.Text.Json serialisation. The hand-written
    /// Parse and ToJsonSerializer handle the enum text themselves.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public LicenseType LicenseType { get; init; }
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public MelrarelSubscriptionType MelrarelSubscriptionType { get; init; }
    public ImmutableArrayKey<string> MelrarelAddons { get; init; }
    /// <summary>
    /// Read with GetBoolNullable, so null is a possible value distinct from false.
    /// </summary>
    public bool? IsIcmAllowed { get; init; }
    /// <summary>
    /// This is get-only with an initialiser, so every instance holds 1. Parse never sets it, but
    /// ToJsonSerializer still writes it.
    /// </summary>
    public int Counter { get; } = 1;

    /** <summary>
      Genera un código representativo para la sesión del usuario
      </summary> */
    public string Code() => Id.ToString().Substring(0, 8) + "[" + User?.Email + "]";

    /// <summary>
    /// The enum fields arrive as strings and are mapped to values by the Licenses and
    /// MelrarelSubscriptions Parse helpers. The nested user is parsed through GarritoUser.Parse via
    /// GetDto.
    /// </summary>
    public static Session Parse(JsonDeserializer deserializer)
    {
      return deserializer.Parse((p) => new Session()
      {
        Id = p.GetGuid("Id"),
        User = p.GetDto<GarritoUser>("User"),
        ActivityDate = p.GetDateTime("ActivityDate"),
        LicenseType = LicenseTypeExtentions.Licenses.Parse(p.GetString("LicenseType")),
        MelrarelSubscriptionType = MelrarelSubscriptionTypeExtentions.MelrarelSubscriptions.Parse(p.GetString("MelrarelSubscriptionType")),
        MelrarelAddons = p.GetStringArray("MelrarelAddons"),
        IsIcmAllowed = p.GetBoolNullable("IsIcmAllowed"),
      });
    }

    public JsonSerializer ToJsonSerializer()
    {
      var serializer = new JsonSerializer();
      serializer = serializer.Add(Id, "Id");
      serializer = serializer.Add(User, "User");
      serializer = serializer.Add(ActivityDate, "ActivityDate");
      // The enums are written as the strings returned by the Code helpers. This mirrors how Parse
      // reads them from strings.
      serializer = serializer.Add(LicenseTypeExtentions.Code(LicenseType), "LicenseType");
      serializer = serializer.Add(MelrarelSubscriptionTypeExtentions.Code(MelrarelSubscriptionType), "MelrarelSubscriptionType");
      // ToArray on a default (uninitialised) ImmutableArrayKey may fail, so MelrarelAddons needs a
      // value before serialising.
      serializer = serializer.Add(MelrarelAddons.ToArray(), "MelrarelAddons");
      serializer = serializer.Add(IsIcmAllowed, "IsIcmAllowed");
      // Counter is written here even though Parse does not read it.
      serializer = serializer.Add(Counter, "Counter");
      return serializer;
    }

  }

}
