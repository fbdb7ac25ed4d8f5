/*
 * Converts a platform user record to and from JSON. Parse reads the five fields by key through the
 * deserializer's parser callback, and ToJsonSerializer writes them back under the same keys.
 */
using Domain.Json;

namespace Domain.InternalApi.User
{

  /** <summary>
    Usuario del garrito  
    </summary> */
  public record GarritoUser: IJsonDto<GarritoUser>
  {
    public int IdUser { get; init; }
    public string Email { get; init; }
    public string Username { get; init; }
    public string ExternalId { get; init; }
    public bool IsActive { get; init; }

    /// <summary>
    /// The whole object is built inside the callback that deserializer.Parse supplies, and the
    /// callback's result becomes the method's result.
    /// </summary>
    public static GarritoUser Parse(JsonDeserializer deserializer)
    {
      return deserializer.Parse((p) => new GarritoUser
      {
        IdUser = p.GetNumber<int>("IdUser"),
        Email = p.GetString("Email"),
        Username = p.GetString("Username"),
        ExternalId = p.GetString("ExternalId"),
        IsActive = p.GetBool("IsActive"),
      });
    }

    /// <summary>
    /// Key names and order mirror Parse, so output can be read back into an equal GarritoUser.
    /// </summary>
    public JsonSerializer ToJsonSerializer()
    {
      var serializer = new JsonSerializer();
      // Each Add result is reassigned to serializer and later calls build on it, so keep the
      // reassignment when adding fields.
      serializer = serializer.Add(IdUser, "IdUser");
      serializer = serializer.Add(Email, "Email");
      serializer = serializer.Add(Username, "Username");
      serializer = serializer.Add(ExternalId, "ExternalId");
      serializer = serializer.Add(IsActive, "IsActive");
      return serializer;
    }

  }

}
