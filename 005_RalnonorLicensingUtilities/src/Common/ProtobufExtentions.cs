/*
 * Serializes objects to protobuf bytes and back with protobuf-net. A failed decode rethrows the
 * original exception, with the pretty-printed input bytes stored in its Data under "encoded".
 */
using ProtoBuf;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Common;

public static class ProtobufExtentions
{
	public static byte[] FromProto<T>(this T protobuf)
	{
		using var ms = new MemoryStream();
		Serializer.Serialize(ms, protobuf);
		return ms.ToArray();
	}

	public static T? ToProto<T>(this byte[] encoded)
	{
		using var ms = new MemoryStream(encoded);
		try
		{
			return Serializer.Deserialize<T>(ms);
		}
		catch (Exception exception)
		{
			exception.Data.Add(nameof(encoded), encoded.ToStringPretty());
			throw;
		}
	}
}
