/*
 * Protobuf phases with fixed wire numbers 0 to 4. They are in the same order as PokerDomain.Phase,
 * so an integer cast between the two keeps each phase.
 */
namespace Domain.InternalApi.Impl;

public enum PhaseDto
{
    [global::Google.Protobuf.Reflection.OriginalName("Preflop")] Preflop = 0,
    [global::Google.Protobuf.Reflection.OriginalName("Flop")] Flop = 1,
    [global::Google.Protobuf.Reflection.OriginalName("Turn")] Turn = 2,
    [global::Google.Protobuf.Reflection.OriginalName("River")] River = 3,
    [global::Google.Protobuf.Reflection.OriginalName("Finished")] Finished = 4,
}
