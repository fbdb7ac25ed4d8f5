/*
 * Builds and converts the result of a product key activation. Factory methods produce a success
 * result, a PF09 error or an error with any code and text. Parse and ToJsonSerializer move the
 * three inherited fields (Status, ErrorCode, ErrorDescription) to and from JSON. The inherited
 * factories find error text for a code in the errorMessages table, which they reach through the
 * GetErrorMessages override.
 */
using Ralnonor.Licensing.PublicAPI.Definition.Api.Reference;

namespace Ralnonor.Licensing.PublicAPI.Definition.Api.Dto
{
    public class ActivateProductKeyResultDto : AuthenticationRelatedResultDtoBase, Licensing.Utilities.Json.IJsonDto<ActivateProductKeyResultDto>
    {
        public const string StatusError = "Error";

        /// <summary>
        /// Starts as a copy of the two base login entries and adds the activation and session
        /// codes. CreateCustomErrorStatus and CreateForbidden look codes up here, so a code missing
        /// from this table makes those lookups throw.
        /// </summary>
        private static readonly Dictionary<string, string> errorMessages = new Dictionary<string, string>(BaseErrorMessages)
        {
            { ErrorReportDto.PF08PleaseContactSupport.ErrorCode, ErrorReportDto.PF08PleaseContactSupport.ErrorDescription },
            { ErrorReportDto.PF09IncorrectProductKey.ErrorCode, ErrorReportDto.PF09IncorrectProductKey.ErrorDescription },
            { ErrorReportDto.PF10ActivationError.ErrorCode, ErrorReportDto.PF10ActivationError.ErrorDescription },
            { ErrorReportDto.PF1000InvalidSession.ErrorCode, ErrorReportDto.PF1000InvalidSession.ErrorDescription },
            { ErrorReportDto.PF1001ActivationKeyNotFound.ErrorCode, ErrorReportDto.PF1001ActivationKeyNotFound.ErrorDescription },
        };

        protected override Dictionary<string, string> GetErrorMessages()
        {
            return errorMessages;
        }

        public static ActivateProductKeyResultDto CreateSuccessful()
        {
            // The literal equals LoginResultDto.ResultStatus.Success. No error fields are set, so
            // ErrorCode and ErrorDescription stay null.
            return new ActivateProductKeyResultDto { Status = "Success" };
        }

        public static ActivateProductKeyResultDto CreateIncorrectProductKey()
        {
            // The description is looked up by code PF09, so it comes out as the PF09 text from
            // ErrorReportDto.
            return CreateCustomErrorStatus<ActivateProductKeyResultDto>(StatusError, ErrorReportDto.PF09IncorrectProductKey.ErrorCode);
        }

        /// <summary>
        /// Unlike the lookup factories, this takes the description as given, so a code outside
        /// errorMessages can be reported without a throw.
        /// </summary>
        public static ActivateProductKeyResultDto CreateError(string errorCode, string errorDescription)
        {
            return new ActivateProductKeyResultDto
            {
                Status = StatusError,
                ErrorCode = errorCode,
                ErrorDescription = errorDescription
            };
        }

        /// <summary>
        /// Reads camelCase keys and does no table lookup, so ErrorDescription stays whatever the
        /// JSON held.
        /// </summary>
        public static ActivateProductKeyResultDto Parse(Licensing.Utilities.Json.JsonDeserializer deserializer)
        {
            return new ActivateProductKeyResultDto
            {
                Status = deserializer.GetString("status"),
                ErrorCode = deserializer.GetString("errorCode"),
                ErrorDescription = deserializer.GetString("errorDescription"),
            };
        }

        public Licensing.Utilities.Json.JsonSerializer ToJsonSerializer()
        {
            var serializer = new Licensing.Utilities.Json.JsonSerializer();
            // Each Add result is assigned back, so the chain always continues from the instance
            // Add returns. The keys come from nameof and are the PascalCase property names.
            serializer = serializer.Add(this.Status, nameof(this.Status));
            serializer = serializer.Add(this.ErrorCode, nameof(this.ErrorCode));
            serializer = serializer.Add(this.ErrorDescription, nameof(this.ErrorDescription));
            return serializer;
        }
    }
}
