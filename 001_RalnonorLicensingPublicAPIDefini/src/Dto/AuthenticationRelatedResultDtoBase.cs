/*
 * Holds the status, error code and error description shared by authentication-related results, and
 * lets derived DTOs fill the description from a per-type code table. The generic factories create
 * the derived type through new() and then call ConvertErrorCodeToMessage. That method reaches the
 * table through the virtual GetErrorMessages, so each subclass's override decides which codes
 * resolve.
 */
namespace Ralnonor.Licensing.PublicAPI.Definition.Api.Dto
{
    public class AuthenticationRelatedResultDtoBase
    {
        public const string ForbiddenStatus = "Forbidden";

        public string? Status { get; init; } = null;
        public string? ErrorCode { get; init; } = null;
        /// <summary>
        /// Has a setter rather than init because both factories assign the description after the
        /// object initializer has run.
        /// </summary>
        public string? ErrorDescription { get; set; }

        protected static readonly Dictionary<string, string> BaseErrorMessages = new Dictionary<string, string>
        {
            { Reference.ErrorReportDto.PF01InvalidLoginPassword.ErrorCode, Reference.ErrorReportDto.PF01InvalidLoginPassword.ErrorDescription },
            { Reference.ErrorReportDto.PF02InactiveUser.ErrorCode, Reference.ErrorReportDto.PF02InactiveUser.ErrorDescription },
        };

        protected virtual Dictionary<string, string> GetErrorMessages()
        {
            return BaseErrorMessages;
        }

        /// <summary>
        /// The table fills ErrorDescription only when no description is passed. For example,
        /// CreateForbidden&lt;LoginResultDto&gt;("PF01") yields "Incorrect Username/Password
        /// combination".
        /// </summary>
        public static T CreateForbidden<T>(string errorCode, string errorDescription = null) where T : AuthenticationRelatedResultDtoBase, new()
        {
            T dto = new T
            {
                Status = ForbiddenStatus,
                ErrorCode = errorCode,
                ErrorDescription = errorDescription,
            };
            if (dto.ErrorDescription == null)
            {
                dto.ErrorDescription = dto.ConvertErrorCodeToMessage(errorCode);
            }
            return dto;
        }

        /// <summary>
        /// Always overwrites the description with the table entry, so errorCode must be a key in
        /// the derived type's table.
        /// </summary>
        protected static T CreateCustomErrorStatus<T>(string status, string errorCode) where T : AuthenticationRelatedResultDtoBase, new()
        {
            T dto = new T
            {
                Status = status,
                ErrorCode = errorCode,
            };
            dto.ErrorDescription = dto.ConvertErrorCodeToMessage(errorCode);
            return dto;
        }

        /// <summary>
        /// Uses the dictionary indexer, which throws KeyNotFoundException for an unknown code and
        /// ArgumentNullException for a null one.
        /// </summary>
        private string ConvertErrorCodeToMessage(string errorCode) => GetErrorMessages()[errorCode];

        public override string ToString()
        {
            return $"{nameof(this.Status)}: {Status}, {nameof(this.ErrorCode)}: {ErrorCode}, {nameof(this.ErrorDescription)}: {ErrorDescription}";
        }
    }
}
