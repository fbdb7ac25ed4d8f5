/*
 * Converts protobuf messages to and from byte arrays through a MemoryStream, for request bodies
 * and response parsing.
 */
using System;
using System.IO;
using Google.Protobuf;
using Utilities.Common;

namespace UtilitiesNative.Common
{
	public static class ProtobufExtentions
	{
		public static byte[] FromProto<T>(this IMessage<T> protobuf) where T : IMessage<T>
		{
			using var memoryStream = new MemoryStream();
			protobuf.WriteTo(memoryStream);
			return memoryStream.ToArray();
		}

		public static T ToProto<T>(this byte[] encoded, MessageParser<T> messageParser) where T : IMessage<T>
		{
			using var memoryStream = new MemoryStream(encoded);
			try
			{
				return messageParser.ParseFrom(memoryStream);
			}
			catch (Exception exception)
			{
				// On a parse failure, the raw bytes are added to the exception under "encoded"
				// before it is rethrown.
				exception.AddData(encoded, "encoded");
				throw;
			}
		}
	}
}
