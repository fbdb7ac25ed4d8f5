/*
 * Gives each HistoryStatus and ClientStatus a string code through lookup tables, and sorts history
 * statuses into groups for service readiness, active solving and calculation. It also derives a
 * HistoryStatus from a Task's state. A faulted task is handed to ExceptionToStatus, which decides
 * between Cancelled and Failed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Utilities.Common;
using Utilities.Precondition;

namespace Domain.Dto;

public static class HistoryStatusExtentions
{
    /// <summary>
    /// Code(HistoryStatus) looks values up in this table, and each code here spells the member's
    /// name exactly.
    /// </summary>
    public static EnumMeta<HistoryStatus> HistoryMeta { get; } = new([
        (HistoryStatus.Unknown, "Unknown"),
        (HistoryStatus.Preparation, "Preparation"),
        (HistoryStatus.Creating, "Creating"),
        (HistoryStatus.Created, "Created"),
        (HistoryStatus.Initializing, "Initializing"),
        (HistoryStatus.Ready, "Ready"),
        (HistoryStatus.Running, "Running"),
        (HistoryStatus.Finalizing, "Finalizing"),
        (HistoryStatus.Saving, "Saving"),
        (HistoryStatus.Loading, "Loading"),
        (HistoryStatus.Finished, "Finished"),
        (HistoryStatus.Cancelled, "Cancelled"),
        (HistoryStatus.Failed, "Failed"),
        (HistoryStatus.Enqueued, "Enqueued"),
        (HistoryStatus.File, "File"),
        (HistoryStatus.Abandoned, "Abandoned"),
    ]);

    /// <summary>
    /// Code(ClientStatus) reads from this table. Paused appears only among client statuses, while
    /// Created, Ready and the saving or loading states appear only in the history table.
    /// </summary>
    public static EnumMeta<ClientStatus> ClientMeta { get; } = new([
        (ClientStatus.Unknown, "Unknown"),
        (ClientStatus.Preparation, "Preparation"),
        (ClientStatus.Initializing, "Initializing"),
        (ClientStatus.Running, "Running"),
        (ClientStatus.Paused, "Paused"),
        (ClientStatus.Finished, "Finished"),
        (ClientStatus.Enqueued, "Enqueued"),
        (ClientStatus.Abandoned, "Abandoned"),
        (ClientStatus.Failed, "Failed"),
    ]);

    public static string Code(this ClientStatus clientStatus)
        => ClientMeta.Code(clientStatus);

    public static string Code(this HistoryStatus historyStatus)
        => HistoryMeta.Code(historyStatus);

    /// <summary>
    /// True from Running onward, including Finished and Cancelled. False for every state before
    /// Running, and for Failed, Enqueued, File and Abandoned.
    /// </summary>
    public static bool CanProvideServices(this HistoryStatus status)
        => status switch
        {
            HistoryStatus.Running => true,
            HistoryStatus.Finalizing => true,
            HistoryStatus.Saving => true,
            HistoryStatus.Loading => true,
            HistoryStatus.Finished => true,
            HistoryStatus.Cancelled => true,
            _ => false
        };

    /// <summary>
    /// Covers the in-flight span from Creating through Loading. Preparation, Enqueued and every
    /// terminal state give false.
    /// </summary>
    public static bool IsActiveSolver(this HistoryStatus status)
        => status switch
        {
            HistoryStatus.Creating => true,
            HistoryStatus.Created => true,
            HistoryStatus.Initializing => true,
            HistoryStatus.Ready => true,
            HistoryStatus.Running => true,
            HistoryStatus.Finalizing => true,
            HistoryStatus.Saving => true,
            HistoryStatus.Loading => true,
            _ => false
        };

    /// <summary>
    /// Preparation counts here even though IsActiveSolver rejects it, while Saving and Loading do
    /// not count.
    /// </summary>
    public static bool IsCalculating(this HistoryStatus status)
        => status switch
        {
            HistoryStatus.Preparation => true,
            HistoryStatus.Running => true,
            HistoryStatus.Finalizing => true,
            _ => false
        };

    /// <summary>
    /// Null means the task yields no status, which happens either when there is no task or when it
    /// completed successfully. An unfinished task returns the caller's runningStatus, for example
    /// Running.
    /// </summary>
    public static HistoryStatus? TaskToStatus(System.Threading.Tasks.Task? task, HistoryStatus runningStatus)
    {
        if (task is null)
            return null;

        if (task.IsCompleted is false)
            return runningStatus;

        // Cancellation is checked before faults, so a cancelled task never reaches
        // ExceptionToStatus.
        if (task.IsCanceled)
            return HistoryStatus.Cancelled;

        if (task.IsFaulted)
        {
            // A faulted Task always carries a non-null AggregateException, which the
            // null-forgiving operator relies on.
            return ExceptionToStatus(task.Exception!);
        }

        // Everything went smooth, so nothing to extract for status
        return null;
    }

    public static HistoryStatus ExceptionToStatus(AggregateException exception)
    {
        Preconditions.NotNull(exception, nameof(exception));

        // Only the direct inner exceptions are inspected. A single cancellation among them wins,
        // so [IOException, TaskCanceledException] gives Cancelled, because TaskCanceledException
        // derives from OperationCanceledException.
        if (exception.InnerExceptions.Any(x => x is OperationCanceledException))
        {
            return HistoryStatus.Cancelled;
        }

        return HistoryStatus.Failed;
    }
}
