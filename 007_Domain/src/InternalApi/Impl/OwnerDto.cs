/*
 * Protobuf enum whose OriginalName attributes keep the wire names IP and OOP.
 */
namespace Domain.InternalApi.Impl;

public enum OwnerDto
{
    [global::Google.Protobuf.Reflection.OriginalName("IP")] Ip = 0,
    [global::Google.Protobuf.Reflection.OriginalName("OOP")] Oop = 1,
}
