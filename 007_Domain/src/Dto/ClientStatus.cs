/*
 * Client lifecycle states. Unknown is value 0, so it is the default.
 */
namespace Domain.Dto;

public enum ClientStatus
{
    Unknown,
    Preparation,
    Initializing,
    Running,
    Paused,
    Finished,
    Enqueued,
    Abandoned,
    Failed
}
