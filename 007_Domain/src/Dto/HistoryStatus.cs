/*
 * History entry states. Unknown is value 0 and therefore the default.
 */
namespace Domain.Dto;

public enum HistoryStatus
{
    Unknown,
    Preparation,
    Creating,
    Created,
    Initializing,
    Ready,
    Running,
    Finalizing,
    Saving,
    Loading,
    Finished,
    Cancelled,
    Failed,
    Enqueued,
    File,
    Abandoned
}
