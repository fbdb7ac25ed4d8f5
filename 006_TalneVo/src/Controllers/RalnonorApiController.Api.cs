/*
 * Exposes HTTP endpoints that forward each request to a native library through
 * RalnonorApiControllerWrapper and pass back its answer. Most actions turn their inputs into
 * UTF-16 strings in unmanaged memory: DTOs go through ToJson and Guids through ToString. The
 * action then calls the wrapper with those pointers inside a lambda and hands the lambda to
 * ExecuteNative. ExecuteNative adds the session id pointer, reads the returned JSON, frees the
 * result buffer and maps the result to a status code and content. Each action frees its own input
 * pointers in a finally block only after ExecuteNative has returned, so the native call must not
 * keep them after it returns.
 */
using Domain.Api;
using Domain.Dto;
using Domain.InternalApi.User;
using Domain.Json;
using Domain.Native;
using TalneVo.Native;
using TalneVo.ControllerApi;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System.Globalization;
using System.Runtime.InteropServices;

namespace TalneVo.Controllers
{
    [ApiController]
    [Route("[controller]/[action]")]
    [EnableCors("APIPolicy")]
    public partial class RalnonorApiController : ControllerBase, IRalnonorApiController
    {
        [HttpGet]
        public string Ping()
        {
            // Ping takes no session id and does not use ExecuteNative. It parses the native JSON
            // itself and returns only the content as a plain string, so the native status code is
            // not applied. A null content becomes the literal text "<<null>>".
            var ptrResult = Native.RalnonorApiControllerWrapper.Ping();

            try
            {
                var jsonResult = Marshal.PtrToStringUni(ptrResult)!;
                var result = ActionResultModel.Parse(jsonResult);
                return result.Content ?? "<<null>>";
            }
            finally
            {
                // This side owns the returned buffer once the call returns. Freeing it in finally
                // releases it even when parsing throws, so the native side must allocate it in a
                // way FreeHGlobal can release.
                Marshal.FreeHGlobal(ptrResult);
            }
        }

        [HttpGet]
        public async Task<string> OverviewAsync()
        {
            // Returns a fixed string without calling into the native library. The method has no
            // await, so the task it returns is already completed.
            return "No";
        }

        [HttpGet]
        public async Task<ActionResult<GetConfigurationApi.Result>> GetConfigurationAsync()
        {
            // Uses the ExecuteNative overload without a session id, so GetConfiguration is a
            // parameterless native call. The declared result type only describes the response,
            // because the content comes straight from the native JSON.
            return ExecuteNative(Native.RalnonorApiControllerWrapper.GetConfiguration);
        }

        [HttpPost]
        public async Task<ActionResult<SolverTreeDto>> BuildStructureTreeAsync([FromBody] SolverTaskDto solverTaskDto, bool flopOnly, Guid sessionId)
        {
            // The DTO is serialized before any unmanaged allocation, so if serialization fails
            // there is nothing to free.
            var solverTaskDtoJsonString = solverTaskDto.ToJson();
            // StringToHGlobalUni copies the string as null-terminated UTF-16, so a JSON string of
            // n characters takes 2n + 2 bytes of unmanaged memory.
            var solverTaskPtr = Marshal.StringToHGlobalUni(solverTaskDtoJsonString);

            try
            {
                // The lambda captures solverTaskPtr and flopOnly, and ExecuteNative supplies only
                // the session pointer, which it allocates and frees around the call.
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.BuildStructureTree(solverTaskPtr, flopOnly, sessionIdPtr), sessionId);
            }
            finally
            {
                // Freed only after ExecuteNative has finished, because the native call reads this
                // buffer while the lambda runs.
                Marshal.FreeHGlobal(solverTaskPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<SolverStaticDto>> CalculateAsync([FromBody] CompoundTaskKeyDto compoundTaskKeyDto, Guid sessionId, int counter)
        {
            // Serializes the compound task key and copies it to unmanaged memory in one
            // expression. counter is an int passed by value, so it needs no allocation.
            var taskKeyPtr = Marshal.StringToHGlobalUni(compoundTaskKeyDto.ToJson());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.Calculate(taskKeyPtr, sessionIdPtr, counter), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(taskKeyPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<SolverStaticDto>> QueueAsync([FromBody] CompoundTaskKeyDto compoundTaskKeyDto, Guid sessionId, int counter)
        {
            // Uses the same marshaling as CalculateAsync and differs only in the wrapper entry
            // point, so both actions accept identical inputs.
            var taskKeyPtr = Marshal.StringToHGlobalUni(compoundTaskKeyDto.ToJson());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.Queue(taskKeyPtr, sessionIdPtr, counter), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(taskKeyPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<SolverStaticDto>> CalculateHistoryAsync(Guid historyId, CalculateApi.CalculationSource source, Guid sessionId, int counter)
        {
            // A Guid's default string form is 36 characters with hyphens, so this buffer is 74
            // bytes including the UTF-16 terminator.
            var historyIdPtr = Marshal.StringToHGlobalUni(historyId.ToString());

            try
            {
                // source is an enum value bound from the query string and passed to the native
                // call by value, so only the history id needs a pointer.
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.CalculateHistory(historyIdPtr, source, sessionIdPtr, counter), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(historyIdPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<SolverStaticDto>> QueueHistoryAsync(Guid historyId, Guid sessionId, int counter)
        {
            // Unlike CalculateHistoryAsync, this action sends no calculation source, only the
            // history id, session and counter.
            var historyIdPtr = Marshal.StringToHGlobalUni(historyId.ToString());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.QueueHistory(historyIdPtr, sessionIdPtr, counter), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(historyIdPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<CalculateBatchApi.Result>> CalculateBatchAsync(CalculateBatchApi.Input input, Guid sessionId, int counter)
        {
            // input has no binding attribute, so under the default [ApiController] inference it
            // binds from the request body, while sessionId and counter come from the query string.
            var inputPtr = Marshal.StringToHGlobalUni(input.ToJson());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.CalculateBatch(inputPtr, sessionIdPtr, counter), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(inputPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<CalculateBatchApi.Result>> QueueBatchAsync(CalculateBatchApi.Input input, Guid sessionId, int counter)
        {
            // Queueing a batch mirrors CalculateBatchAsync and returns the same result type.
            var inputPtr = Marshal.StringToHGlobalUni(input.ToJson());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.QueueBatch(inputPtr, sessionIdPtr, counter), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(inputPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<SolverStaticDto>> CalculateExternalAsync([FromBody] SolverExternalTaskDto solverExternalTaskDto, Guid sessionId)
        {
            // External tasks carry no counter, so the serialized DTO and the session id are the
            // only data sent to the native side.
            var solverExternalTaskPtr = Marshal.StringToHGlobalUni(solverExternalTaskDto.ToJson());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.CalculateExternal(solverExternalTaskPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(solverExternalTaskPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<SolverStaticDto>> EditStrategyAsync([FromBody] EditStrategyApi.Input input, [FromQuery] Guid sessionId)
        {
            // The edit request comes from the body as JSON and is re-serialized, while sessionId
            // is read explicitly from the query string.
            var inputPtr = Marshal.StringToHGlobalUni(input.ToJson());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.EditStrategy(inputPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(inputPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<bool>> StartAsync(Guid guid, [FromQuery] Guid sessionId, string? mode = null)
        {
            var guidPtr = Marshal.StringToHGlobalUni(guid.ToString());
            // A missing mode is passed as IntPtr.Zero rather than as an allocated empty string, so
            // in that case the native side receives a null pointer.
            var modePtr = mode == null ? IntPtr.Zero : Marshal.StringToHGlobalUni(mode);

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.Start(guidPtr, sessionIdPtr, modePtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(guidPtr);
                // FreeHGlobal does nothing for IntPtr.Zero, so modePtr can be freed
                // unconditionally whether or not a mode was given.
                Marshal.FreeHGlobal(modePtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<bool>> StopAsync(Guid guid, [FromQuery] Guid sessionId)
        {
            // Stop, Cancel, Delete and the report lookups below share one shape: a single Guid is
            // marshaled to text and freed after the call.
            var guidPtr = Marshal.StringToHGlobalUni(guid.ToString());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.Stop(guidPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(guidPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<bool>> UserStartAsync([FromQuery] Guid sessionId, string? mode = null, Guid? exception = null)
        {
            // exception is a nullable Guid. When it has a value, ToString gives the 36-character
            // Guid form; otherwise a null pointer is passed.
            var exceptionPtr = exception == null ? IntPtr.Zero : Marshal.StringToHGlobalUni(exception.ToString());
            var modePtr = mode == null ? IntPtr.Zero : Marshal.StringToHGlobalUni(mode);

            try
            {
                // UserStart takes the session pointer first, whereas Start takes the target guid
                // first, so argument order differs between the two wrappers.
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.UserStart(sessionIdPtr, modePtr, exceptionPtr), sessionId);
            }
            finally
            {
                // Either optional pointer may be IntPtr.Zero, and both are freed without a check.
                Marshal.FreeHGlobal(exceptionPtr);
                Marshal.FreeHGlobal(modePtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<bool>> UserStopAsync([FromQuery] Guid sessionId, Guid? exception = null)
        {
            // As in UserStartAsync, an absent exception id becomes a null pointer instead of a
            // string.
            var exceptionPtr = exception == null ? IntPtr.Zero : Marshal.StringToHGlobalUni(exception.ToString());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.UserStop(sessionIdPtr, exceptionPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(exceptionPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<bool>> SetPerformanceModeAsync(bool performance, Guid sessionId)
        {
            // performance is a bool passed by value and the session pointer is handled by
            // ExecuteNative, so this action allocates nothing itself and needs no finally block.
            return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.SetPerformanceMode(sessionIdPtr, performance), sessionId);
        }

        [HttpPost]
        public async Task<ActionResult<bool>> CancelAsync(Guid guid, [FromQuery] Guid sessionId)
        {
            var guidPtr = Marshal.StringToHGlobalUni(guid.ToString());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.Cancel(guidPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(guidPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<bool>> DeleteAsync(Guid guid, [FromQuery] Guid sessionId)
        {
            var guidPtr = Marshal.StringToHGlobalUni(guid.ToString());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.Delete(guidPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(guidPtr);
            }
        }

        [HttpGet]
        public async Task<ActionResult<GetStructureRangesApi.Result>> GetStructureRangesAsync([FromQuery] GetStructureRangesApi.Input inputDto, [FromQuery] Guid sessionId)
        {
            // [FromQuery] on a complex type binds its properties from individual query-string
            // keys. The bound object is then serialized to JSON, so the native side always
            // receives JSON whatever the transport.
            var inputPtr = Marshal.StringToHGlobalUni(inputDto.ToJson());
                        
            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.GetStructureRanges(inputPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(inputPtr);
            }
        }

        [HttpGet]
        public async Task<ActionResult<GetBucketsApi.Result>> GetBucketsAsync([FromQuery] GetBucketsApi.Input inputDto, [FromQuery] Guid sessionId)
        {
            // As with GetStructureRangesAsync, the query-bound input is turned back into JSON
            // before the native call.
            var inputPtr = Marshal.StringToHGlobalUni(inputDto.ToJson());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.GetBuckets(inputPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(inputPtr);
            }
        }

        [HttpGet]
        public async Task<ActionResult<GetAggregatedRunoutsInfoApi.Result>> GetAggregatedRunoutsInfoAsync([FromQuery] GetAggregatedRunoutsInfoApi.Input inputDto, [FromQuery] Guid sessionId)
        {
            // This action follows the same query-to-JSON path, with one input buffer freed after
            // the call.
            var inputPtr = Marshal.StringToHGlobalUni(inputDto.ToJson());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.GetAggregatedRunoutsInfo(inputPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(inputPtr);
            }
        }

        [HttpGet]
        public async Task<ActionResult<GetAggregatedNodeInfoApi.Result>> GetAggregatedNodeInfoAsync([FromQuery] GetAggregatedNodeInfoApi.Input input, [FromQuery] Guid sessionId)
        {
            // This action follows the same query-to-JSON path as the aggregated runouts lookup.
            var inputPtr = Marshal.StringToHGlobalUni(input.ToJson());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.GetAggregatedNodeInfo(inputPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(inputPtr);
            }
        }

        [HttpGet]
        public async Task<ActionResult<GetHistoryApi.Result>> GetHistoryAsync([FromQuery] Guid sessionId)
        {
            // The method group must match Func<nint, nint>, so GetHistory receives only the
            // session pointer.
            return ExecuteNative(Native.RalnonorApiControllerWrapper.GetHistory, sessionId);
        }

        [HttpPost]
        public async Task<ActionResult<GetHistoryApi.Result>> LoadFolderAsync(Guid folderId, Guid sessionId)
        {
            // LoadFolder returns the same result type as GetHistoryAsync, with the folder id sent
            // as Guid text.
            var folderIdPtr = Marshal.StringToHGlobalUni(folderId.ToString());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.LoadFolder(folderIdPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(folderIdPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult> ApplyFolderSettingsAsync(Guid folderId, [FromBody] CompoundTaskKeyDto taskKey, Guid sessionId)
        {
            // Both input buffers are allocated before the try block and both are freed in the
            // finally block after ExecuteNative returns.
            var folderIdPtr = Marshal.StringToHGlobalUni(folderId.ToString());
            var taskKeyPtr = Marshal.StringToHGlobalUni(taskKey.ToJson());

            try
            {
                // The native result goes through ExecuteNative, so the returned buffer is freed
                // and the status and content are returned to the caller.
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.ApplyFolderSettings(folderIdPtr, taskKeyPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(folderIdPtr);
                Marshal.FreeHGlobal(taskKeyPtr);
            }
        }

        [HttpGet]
        public async Task<ActionResult<PollApi.Result>> PollAsync(DateTime? timestamp, Guid sessionId)
        {
            // timestamp is formatted with the invariant culture, which uses the general date-time
            // pattern with month before day, so the text does not depend on the server culture. A
            // null timestamp gives a null string, which StringToHGlobalUni turns into IntPtr.Zero.
            var timestampPtr = Marshal.StringToHGlobalUni(timestamp?.ToString(CultureInfo.InvariantCulture));

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.Poll(sessionIdPtr, timestampPtr), sessionId);
            }
            finally
            {
                // When no timestamp was given the pointer is IntPtr.Zero, and freeing it does
                // nothing.
                Marshal.FreeHGlobal(timestampPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult> DeleteUserContentAsync(string name, string contentType, [FromQuery] Guid sessionId)
        {
            // name and contentType are simple strings bound from the query string and are passed
            // as raw text, not JSON.
            var namePtr = Marshal.StringToHGlobalUni(name);
            var contentTypePtr = Marshal.StringToHGlobalUni(contentType);

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.DeleteUserContent(namePtr, contentTypePtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(namePtr);
                Marshal.FreeHGlobal(contentTypePtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult> UpsertUserContentAsync(string name, string contentType, [FromBody] string content, [FromQuery] Guid sessionId)
        {
            var namePtr = Marshal.StringToHGlobalUni(name);
            var contentTypePtr = Marshal.StringToHGlobalUni(contentType);
            // content is the string bound from the request body and is forwarded without ToJson.
            // All three buffers allocated here are freed in the finally block.
            var contentPtr = Marshal.StringToHGlobalUni(content);

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.UpsertUserContent(namePtr, contentTypePtr, contentPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(namePtr);
                Marshal.FreeHGlobal(contentTypePtr);
                Marshal.FreeHGlobal(contentPtr);
            }
        }

        [HttpGet]
        public async Task<ActionResult<RalnonorUserContentDto[]>> GetAllUserContentsAsync([FromQuery] Guid sessionId)
        {
            // The method group takes only the session pointer, so the native call receives no
            // other input.
            return ExecuteNative(Native.RalnonorApiControllerWrapper.GetAllUserContents, sessionId);
        }

        [HttpGet]
        public async Task<ActionResult<TournamentDto[]>> GetAllTournamentsAsync(Guid sessionId)
        {
            // sessionId has no [FromQuery] here, but as a simple type it is still bound from the
            // query string by default.
            return ExecuteNative(Native.RalnonorApiControllerWrapper.GetAllTournaments, sessionId);
        }

        [HttpPost]
        public async Task<ActionResult<TournamentDto>> UpsertTournamentAsync(TournamentDto tournament, Guid sessionId)
        {
            // The tournament DTO has no binding attribute, so it is bound from the body and then
            // serialized back to JSON for the native call.
            var tournamentPtr = Marshal.StringToHGlobalUni(tournament.ToJson());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.UpsertTournament(tournamentPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(tournamentPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult> DeleteTournamentAsync(Guid id, Guid sessionId)
        {
            var idPtr = Marshal.StringToHGlobalUni(id.ToString());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.DeleteTournament(idPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(idPtr);
            }
        }

        [HttpGet]
        public async Task<ActionResult<PokerNetworkDto[]>> GetAllNetworksAsync()
        {
            // The network list takes no session id, so the parameterless ExecuteNative overload is
            // used.
            return ExecuteNative(RalnonorApiControllerWrapper.GetAllNetworksAsync);
        }

        [HttpGet]
        public async Task<ActionResult<BlindStructureTournamentDto[]>> GetBlindsAsync(Guid tournamentId, Guid sessionId)
        {
            // The tournament id is sent as Guid text, and the result is an array of blind
            // structures.
            var tournamentIdPtr = Marshal.StringToHGlobalUni(tournamentId.ToString());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.GetBlinds(tournamentIdPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(tournamentIdPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<BlindStructureTournamentDto>> UpsertBlindAsync(BlindStructureTournamentDto blindStructureTournament, Guid sessionId)
        {
            // The blind structure is serialized whole, and the native result's content is returned
            // as the upserted item.
            var blindStructureTournamentPtr = Marshal.StringToHGlobalUni(blindStructureTournament.ToJson());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.UpsertBlind(blindStructureTournamentPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(blindStructureTournamentPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult> DeleteBlindAsync(int id, Guid sessionId)
        {
            // The blind id is an int passed by value, so the only allocation is the session
            // pointer, made inside ExecuteNative.
            return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.DeleteBlind(id, sessionIdPtr), sessionId);
        }
        
        [HttpGet]
        public async Task<ActionResult<string>> GetReportAsync(Guid guid, [FromQuery] Guid sessionId)
        {
            // The report is whatever content the native result holds, and the string return type
            // only describes the response.
            var guidPtr = Marshal.StringToHGlobalUni(guid.ToString());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.GetReport(guidPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(guidPtr);
            }
        }

        [HttpGet]
        public async Task<ActionResult<GetExploitabilityReportApi.Result>> GetExploitabilityHistoryAsync(Guid guid, [FromQuery] Guid sessionId)
        {
            var guidPtr = Marshal.StringToHGlobalUni(guid.ToString());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.GetExploitabilityHistory(guidPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(guidPtr);
            }
        }
        
        [HttpGet]
        public async Task<ActionResult<CompoundTaskKeyDto?>> GetSolverKeyAsync(Guid guid, [FromQuery] Guid sessionId)
        {
            var guidPtr = Marshal.StringToHGlobalUni(guid.ToString());

            try
            {
                // The declared result type is nullable, and the native JSON's content is returned
                // as is.
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.GetSolverKey(guidPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(guidPtr);
            }
        }

        [HttpGet]
        public async Task<ActionResult<SolverStaticDto>> GetSolverStaticAsync(Guid guid, [FromQuery] Guid sessionId)
        {
            var guidPtr = Marshal.StringToHGlobalUni(guid.ToString());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.GetSolverStatic(guidPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(guidPtr);
            }
        }

        [HttpGet]
        public async Task<ActionResult<bool>> ForceSessionsRefreshAsync([FromQuery] Guid sessionId)
        {
            // The method group takes only the session pointer, so no other input is allocated.
            return ExecuteNative(Native.RalnonorApiControllerWrapper.ForceSessionsRefresh, sessionId);
        }

        [HttpPost]
        public async Task<ActionResult<CompoundTaskKeyDto[]>> ParseHistoryAsync([FromBody] ParseHistoryApi.Input input, Guid sessionId)
        {
            // The parse input comes from the body and is re-serialized, and the native side
            // returns an array of task keys.
            var inputPtr = Marshal.StringToHGlobalUni(input.ToJson());
            
            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.ParseHistory(inputPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(inputPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<ChooseRangesApi.Result>> ChooseRangesAsync([FromBody] ChooseRangesApi.Input input, Guid sessionId)
        {
            var inputPtr = Marshal.StringToHGlobalUni(input.ToJson());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.ChooseRanges(inputPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(inputPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<string>> EvaluateOutcomeAsync(EvaluateOutcomeApi.Input input, Guid sessionId)
        {
            // input has no attribute, so it is bound from the body under [ApiController] inference
            // before ToJson.
            var inputPtr = Marshal.StringToHGlobalUni(input.ToJson());

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.EvaluateOutcome(inputPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(inputPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<TournamentDto>> ParseTournamentAsync([FromBody] string tournament, Guid sessionId)
        {
            // The string bound from the body is passed as is, without ToJson, for the native side
            // to parse.
            var inputPtr = Marshal.StringToHGlobalUni(tournament);

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.ParseTournament(inputPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(inputPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<HistoryRecordDto>> PasteHandsAsync(string name, [FromBody] string histories, Guid sessionId)
        {
            var namePtr = Marshal.StringToHGlobalUni(name);
            // name comes from the query string and histories from the body, and both are copied as
            // plain text.
            var historiesPtr = Marshal.StringToHGlobalUni(histories);

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.PasteHands(namePtr, historiesPtr, sessionIdPtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(namePtr);
                Marshal.FreeHGlobal(historiesPtr);
            }
        }

        [HttpPost]
        public async Task<ActionResult<Guid>> ReportIssueAsync([FromQuery] Guid sessionId = new(), [FromQuery] Guid? guid = null, [FromQuery] Guid? fingerprint = null, [FromBody] string? message = null)
        {
            // Every parameter is optional. An omitted sessionId is the default Guid and is still
            // marshaled inside ExecuteNative, while each missing optional value becomes
            // IntPtr.Zero.
            var guidPtr = guid == null ? IntPtr.Zero : Marshal.StringToHGlobalUni(guid.ToString());
            var fingerprintPtr = fingerprint == null ? IntPtr.Zero : Marshal.StringToHGlobalUni(fingerprint.ToString());
            var messagePtr = message == null ? IntPtr.Zero : Marshal.StringToHGlobalUni(message);

            try
            {
                return ExecuteNative(sessionIdPtr => Native.RalnonorApiControllerWrapper.ReportIssue(sessionIdPtr, guidPtr, fingerprintPtr, messagePtr), sessionId);
            }
            finally
            {
                Marshal.FreeHGlobal(guidPtr);
                Marshal.FreeHGlobal(fingerprintPtr);
                // Any of these may be IntPtr.Zero, which FreeHGlobal ignores, so no null checks
                // are needed.
                Marshal.FreeHGlobal(messagePtr);
            }
        }
    }
}
