/*
 * Exposes the native solver library to managed code as static extern methods, one per exported
 * function, with no managed state of its own. Each input crosses as an unmanaged pointer or a
 * plain value, so callers must put strings or payloads into unmanaged memory before a call and
 * keep that memory alive until the call returns. Every method hands back a raw IntPtr that the
 * caller must read and interpret, because nothing here converts or releases it. Most functions
 * take a session pointer, and the calculate and queue functions add an int counter.
 */
using System.Runtime.InteropServices;
using Domain.Api;

namespace TalneVo.Native;

/// <summary>
/// P/Invoke declarations for the native solver library; every entry point resolves
/// "GalleVioNativeLib" through the platform's normal library search at first call.
/// </summary>
public static class RalnonorApiControllerWrapper
{
    /// <summary>
    /// Arguments bind by position, and the native symbol is found through the EntryPoint string.
    /// Renaming a C# method therefore changes nothing, but a mistyped EntryPoint fails with
    /// EntryPointNotFoundException only when that method is first called.
    /// </summary>
    [DllImport("GalleVioNativeLib", EntryPoint = "Ping")]
    public static extern IntPtr Ping();

    /// <summary>
    /// No CallingConvention is set on any import here, so each one uses the platform default, and
    /// the native exports must match it.
    /// </summary>
    [DllImport("GalleVioNativeLib", EntryPoint = "GetConfiguration")]
    public static extern IntPtr GetConfiguration();

    /// <summary>
    /// With no MarshalAs attribute, flopOnly is marshaled as a four-byte Win32 BOOL, where any
    /// nonzero value is true. The native signature must expect that width.
    /// </summary>
    [DllImport("GalleVioNativeLib", EntryPoint = "BuildStructureTree")]
    public static extern IntPtr BuildStructureTree(
        IntPtr jsonPtr,
        bool flopOnly,
        IntPtr sessionIdPtr
    );


    /// <summary>
    /// Calculate and Queue have identical signatures, so calling one where the other was meant
    /// still compiles. The counter is passed by value as a 32-bit int.
    /// </summary>
    [DllImport("GalleVioNativeLib", EntryPoint = "Calculate")]
    public static extern IntPtr Calculate(
        IntPtr compoundTaskKeyPtr,
        IntPtr sessionIdPtr,
        int counter
    );


    [DllImport("GalleVioNativeLib", EntryPoint = "Queue")]
    public static extern IntPtr Queue(
        IntPtr compoundTaskKeyPtr,
        IntPtr sessionIdPtr,
        int counter
    );


    /// <summary>
    /// The CalculationSource enum crosses as its underlying integer value, so its member values
    /// must stay in step with the native side. QueueHistory below takes no source argument.
    /// </summary>
    [DllImport("GalleVioNativeLib", EntryPoint = "CalculateHistory")]
    public static extern IntPtr CalculateHistory(
        IntPtr historyIdPtr,
        CalculateApi.CalculationSource source,
        IntPtr sessionIdPtr,
        int counter
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "QueueHistory")]
    public static extern IntPtr QueueHistory(
        IntPtr historyIdPtr,
        IntPtr sessionIdPtr,
        int counter
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "CalculateBatch")]
    public static extern IntPtr CalculateBatch(
        IntPtr inputPtr,
        IntPtr sessionIdPtr,
        int counter
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "QueueBatch")]
    public static extern IntPtr QueueBatch(
        IntPtr inputPtr,
        IntPtr sessionIdPtr,
        int counter
    );


    /// <summary>
    /// Unlike the other calculate variants, this one takes no counter.
    /// </summary>
    [DllImport("GalleVioNativeLib", EntryPoint = "CalculateExternal")]
    public static extern IntPtr CalculateExternal(
        IntPtr solverExternalTaskPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "EditStrategy")]
    public static extern IntPtr EditStrategy(
        IntPtr inputPtr,
        IntPtr sessionIdPtr
    );

    /// <summary>
    /// guidPtr, sessionIdPtr and modePtr are all IntPtr, so passing them in the wrong order
    /// compiles and reaches the native code unchecked.
    /// </summary>
    [DllImport("GalleVioNativeLib", EntryPoint = "Start")]
    public static extern IntPtr Start(
        IntPtr guidPtr,
        IntPtr sessionIdPtr,
        IntPtr modePtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "Stop")]
    public static extern IntPtr Stop(
        IntPtr guidPtr,
        IntPtr sessionIdPtr
    );

    /// <summary>
    /// The session pointer comes first here, and exceptionPtr follows modePtr. Start, by contrast,
    /// puts the session second.
    /// </summary>
    [DllImport("GalleVioNativeLib", EntryPoint = "UserStart")]
    public static extern IntPtr UserStart(
        IntPtr sessionIdPtr,
        IntPtr modePtr,
        IntPtr exceptionPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "UserStop")]
    public static extern IntPtr UserStop(
        IntPtr sessionIdPtr,
        IntPtr exceptionPtr
    );

    /// <summary>
    /// performance, like flopOnly, crosses as a four-byte BOOL.
    /// </summary>
    [DllImport("GalleVioNativeLib", EntryPoint = "SetPerformanceMode")]
    public static extern IntPtr SetPerformanceMode(
        IntPtr sessionIdPtr,
        bool performance
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "Cancel")]
    public static extern IntPtr Cancel(
        IntPtr guidPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "Delete")]
    public static extern IntPtr Delete(
        IntPtr guidPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "GetStructureRanges")]
    public static extern IntPtr GetStructureRanges(
        IntPtr inputPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "GetBuckets")]
    public static extern IntPtr GetBuckets(
        IntPtr inputPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "GetAggregatedRunoutsInfo")]
    public static extern IntPtr GetAggregatedRunoutsInfo(
        IntPtr inputPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "GetAggregatedNodeInfo")]
    public static extern IntPtr GetAggregatedNodeInfo(
        IntPtr inputPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "GetHistory")]
    public static extern IntPtr GetHistory(
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "LoadFolder")]
    public static extern IntPtr LoadFolder(
        IntPtr folderIdPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "ApplyFolderSettings")]
    public static extern IntPtr ApplyFolderSettings(
        IntPtr folderIdPtr,
        IntPtr taskKeyPtr,
        IntPtr sessionIdPtr
    );


    /// <summary>
    /// The session pointer leads here too. The timestamp is passed as a pointer, so the caller must
    /// marshal it into unmanaged memory like any other input.
    /// </summary>
    [DllImport("GalleVioNativeLib", EntryPoint = "Poll")]
    public static extern IntPtr Poll(
        IntPtr sessionIdPtr,
        IntPtr timestampPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "DeleteUserContent")]
    public static extern IntPtr DeleteUserContent(
        IntPtr namePtr,
        IntPtr contentTypePtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "UpsertUserContent")]
    public static extern IntPtr UpsertUserContent(
        IntPtr namePtr,
        IntPtr contentTypePtr,
        IntPtr contentPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "GetAllUserContents")]
    public static extern IntPtr GetAllUserContents(
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "GetAllTournaments")]
    public static extern IntPtr GetAllTournaments(
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "UpsertTournament")]
    public static extern IntPtr UpsertTournament(
        IntPtr tournamentPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "DeleteTournament")]
    public static extern IntPtr DeleteTournament(
        IntPtr idPtr,
        IntPtr sessionIdPtr
    );

    /// <summary>
    /// This takes no arguments, not even a session. Despite its name, it is an ordinary blocking
    /// P/Invoke call that returns when the native function does.
    /// </summary>
    [DllImport("GalleVioNativeLib", EntryPoint = "GetAllNetworksAsync")]
    public static extern IntPtr GetAllNetworksAsync(
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "GetBlinds")]
    public static extern IntPtr GetBlinds(
        IntPtr tournamentIdPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "UpsertBlind")]
    public static extern IntPtr UpsertBlind(
        IntPtr blindStructureTournamentPtr,
        IntPtr sessionIdPtr
    );

    /// <summary>
    /// The blind id goes by value as a 32-bit int, while GetBlinds and UpsertBlind take pointers.
    /// </summary>
    [DllImport("GalleVioNativeLib", EntryPoint = "DeleteBlind")]
    public static extern IntPtr DeleteBlind(
        int id,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "ParseHistory")]
    public static extern IntPtr ParseHistory(
        IntPtr inputPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "ParseTournament")]
    public static extern IntPtr ParseTournament(
        IntPtr tournamentPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "ChooseRanges")]
    public static extern IntPtr ChooseRanges(
        IntPtr inputPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "EvaluateOutcome")]
    public static extern IntPtr EvaluateOutcome(
        IntPtr inputPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "PasteHands")]
    public static extern IntPtr PasteHands(
        IntPtr namePtr,
        IntPtr historiesPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "GetReport")]
    public static extern IntPtr GetReport(
        IntPtr guidPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "GetExploitabilityHistory")]
    public static extern IntPtr GetExploitabilityHistory(
        IntPtr guidPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "GetSolverKey")]
    public static extern IntPtr GetSolverKey(
        IntPtr guidPtr,
        IntPtr sessionIdPtr
    );
    
    [DllImport("GalleVioNativeLib", EntryPoint = "GetSolverStatic")]
    public static extern IntPtr GetSolverStatic(
        IntPtr guidPtr,
        IntPtr sessionIdPtr
    );

    [DllImport("GalleVioNativeLib", EntryPoint = "ForceSessionsRefresh")]
    public static extern IntPtr ForceSessionsRefresh(
        IntPtr sessionIdPtr
    );
    
    /// <summary>
    /// The session pointer comes first, ahead of the guid, fingerprint and message. This differs
    /// from the other guid-taking entries, which put the guid before the session.
    /// </summary>
    [DllImport("GalleVioNativeLib", EntryPoint = "ReportIssue")]
    public static extern IntPtr ReportIssue(
        IntPtr sessionIdPtr,
        IntPtr guidPtr,
        IntPtr fingerprintPtr,
        IntPtr messagePtr
    );
}
