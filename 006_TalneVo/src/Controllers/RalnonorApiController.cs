/*
 * Runs one native call, reads the UTF-16 JSON it returns, turns that into a status-code result and
 * frees the returned buffer.
 */
using Domain.Native;
using Domain.Json;
using Microsoft.AspNetCore.Mvc;
using System.Runtime.InteropServices;

namespace TalneVo.Controllers
{
    public partial class RalnonorApiController
    {
        /// <summary>
        /// Allocates the session id pointer, passes it to executeFunc, and frees it along with the
        /// result buffer.
        /// </summary>
        private ActionResult ExecuteNative(Func<nint, nint> executeFunc, Guid sessionId)
        {
            var sessionIdString = sessionId.ToString();
            var sessionIdPtr = Marshal.StringToHGlobalUni(sessionIdString);
            // Starts at IntPtr.Zero so the finally block can free it even if executeFunc throws.
            nint resultPtr = IntPtr.Zero;

            try
            {
                resultPtr = executeFunc(sessionIdPtr);
                var resultJson = Marshal.PtrToStringUni(resultPtr)!;
                var result = ActionResultModel.Parse(resultJson);
                
                return StatusCode(result.StatusCode, result.Content);
            }
            finally
            {
                Marshal.FreeHGlobal(resultPtr);
                Marshal.FreeHGlobal(sessionIdPtr);
            }
        }
        
        /// <summary>
        /// Follows the same flow without a session id.
        /// </summary>
        private ActionResult ExecuteNative(Func<nint> executeFunc)
        {
            nint resultPtr = IntPtr.Zero;

            try
            {
                resultPtr = executeFunc();
                
                var resultJson = Marshal.PtrToStringUni(resultPtr)!;
                var result = ActionResultModel.Parse(resultJson);
                
                return StatusCode(result.StatusCode, result.Content);
            }
            finally
            {
                Marshal.FreeHGlobal(resultPtr);
            }
        }
    }
}
