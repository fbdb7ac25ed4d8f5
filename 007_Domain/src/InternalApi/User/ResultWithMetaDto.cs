/*
 * Wraps an API response as a Content payload plus the Session it belongs to, both read from the
 * keys "Content" and "Session". The generic record holds typed content. The non-generic record
 * holds only the session, and it also offers a generic Parse overload whose mapping receives the
 * raw Content deserializer instead of a parser.
 */
using Domain.Json;
using System;
using Utilities.Strings;

namespace Domain.InternalApi.User
{

  public record ResultWithMetaDto<T>
  {
    public T Content { get; init; }
    public Session Session { get; init; }
    /// <summary>
    /// Content is parsed by passing the caller's mapping to the parser of the "Content" child. The
    /// session goes through Session.Parse via GetDto.
    /// </summary>
    public static ResultWithMetaDto<T> Parse(JsonDeserializer deserializer, Func<JsonDeserializer.Parser, T> mapping)
    {
      return deserializer.Parse((d) =>
      {
        return new ResultWithMetaDto<T>
        {
          Content = d.GetChild("Content").Parse(mapping),
          Session = d.GetDto<Session>("Session")
        };
      });
    }
    /// <summary>
    /// Content and Session are each added through AddValue, so Content is formatted by its own
    /// type's rendering.
    /// </summary>
    public override string ToString() => ToStringHelper.Create(this, "ResultWithMetaDto").AddValue(Content).AddValue(Session).ToString();
  }

  public record ResultWithMetaDto
  {
    public Session Session { get; init; }
    public static ResultWithMetaDto Parse(JsonDeserializer deserializer)
    {
      return deserializer.Parse((d) =>
      {
        return new ResultWithMetaDto
        {
          Session = d.GetDto<Session>("Session")
        };
      });
    }
    /// <summary>
    /// This mapping gets the Content child as a JsonDeserializer, so the caller chooses how to
    /// parse it, not just how to map a parser.
    /// </summary>
    public static ResultWithMetaDto<T> Parse<T>(JsonDeserializer deserializer, Func<JsonDeserializer, T> mapping)
    {
      return deserializer.Parse((d) =>
      {
        return new ResultWithMetaDto<T>
        {
          Content = mapping(d.GetChild("Content")),
          Session = d.GetDto<Session>("Session")
        };
      });
    }
    public override string ToString() => ToStringHelper.Create(this, "ResultWithMetaDto").AddValue(Session).ToString();
  }

}
