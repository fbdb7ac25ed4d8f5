/*
 * Protobuf structure kinds with explicit wire numbers 0 to 5, which fix the encoding. OriginalName
 * records the proto name of each member, and Zero is the default value.
 */
namespace Domain.InternalApi.Impl;

public enum StructureTypeDto
{
    [global::Google.Protobuf.Reflection.OriginalName("Zero")] Zero = 0,
    [global::Google.Protobuf.Reflection.OriginalName("Range")] Range = 1,
    [global::Google.Protobuf.Reflection.OriginalName("Draw")] Draw = 2,
    [global::Google.Protobuf.Reflection.OriginalName("Confrontation")] Confrontation = 3,
    [global::Google.Protobuf.Reflection.OriginalName("Static")] Static = 4,
    [global::Google.Protobuf.Reflection.OriginalName("Stub")] Stub = 5,
}
