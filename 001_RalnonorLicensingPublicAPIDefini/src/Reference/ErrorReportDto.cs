/*
 * Defines error code and description pairs as a record, with a static catalogue of the known codes
 * whose pairs the result DTOs copy into their lookup tables. Each catalogue entry is a shared
 * read-only instance. Because every property is init-only, changed copies can be derived with a
 * with expression. Parse and ToJsonSerializer move ErrorCode, ErrorDescription and the optional
 * Message to and from JSON.
 */
namespace Ralnonor.Licensing.PublicAPI.Definition.Api.Reference
{
    public record ErrorReportDto(string ErrorCode, string ErrorDescription) : Licensing.Utilities.Json.IJsonDto<ErrorReportDto>
    {
        /// <summary>
        /// Declaring the positional properties explicitly replaces the ones the record would
        /// generate. They keep init-only setters and take their values from the constructor
        /// parameters.
        /// </summary>
        public string ErrorCode { get; init; } = ErrorCode;
        public string ErrorDescription { get; init; } = ErrorDescription;
        /// <summary>
        /// Message is not a constructor parameter, so no catalogue entry sets it. It stays null
        /// unless set in an initializer, as Parse does.
        /// </summary>
        public string? Message { get; init; }

        /// <summary>
        /// Record equality compares all three properties, so two instances with the same code and
        /// description are equal only if their Message values also match.
        /// </summary>
        public static readonly ErrorReportDto PF01InvalidLoginPassword =
            new("PF01", "Incorrect Username/Password combination");
        public static readonly ErrorReportDto PF02InactiveUser = new("PF02", "Inactive user");
        public static readonly ErrorReportDto PF03NoSession = new("PF03", "No session provided");
        public static readonly ErrorReportDto PF04InvalidSession = new("PF04", "Invalid session");
        public static readonly ErrorReportDto PF05FraudUsage = new("PF05", "Fraud usage detected");
        public static readonly ErrorReportDto PF06TreeSizeOverflow = new("PF06", "Tree size overflow");
        public static readonly ErrorReportDto PF07NoLocalActivation = new("PF07", "No local activation");
        public static readonly ErrorReportDto PF08PleaseContactSupport = new("PF08", "Please contact support");
        public static readonly ErrorReportDto PF09IncorrectProductKey =
            new("PF09", "There was an error with key activation, please contact support");
        public static readonly ErrorReportDto PF10ActivationError = new("PF10", "Activation error");
        public static readonly ErrorReportDto PF11NotEnoughMemory = new("PF11", "Not enough memory");
        /// <summary>
        /// Has the same description as PF04 but is a separate code. The result DTO tables map
        /// PF1000, not PF04.
        /// </summary>
        public static readonly ErrorReportDto PF1000InvalidSession = new("PF1000", "Invalid session");
        public static readonly ErrorReportDto PF1001ActivationKeyNotFound = new("PF1001", "Activation key was not found");
        public static readonly ErrorReportDto PF1002DeactivationError = new("PF1002", "Deactivation error");

        /// <summary>
        /// Unlike the result DTOs, this reads the PascalCase keys ErrorCode, ErrorDescription and
        /// Message.
        /// </summary>
        public static ErrorReportDto Parse(Licensing.Utilities.Json.JsonDeserializer deserializer)
        {
            return new ErrorReportDto(
                deserializer.GetString("ErrorCode"),
                deserializer.GetString("ErrorDescription"))
            {
                Message = deserializer.GetString("Message")
            };
        }

        public Licensing.Utilities.Json.JsonSerializer ToJsonSerializer()
        {
            var serializer = new Licensing.Utilities.Json.JsonSerializer();
            // Writes the keys under the same PascalCase names, via nameof, that Parse reads.
            serializer = serializer.Add(this.ErrorCode, nameof(this.ErrorCode));
            serializer = serializer.Add(this.ErrorDescription, nameof(this.ErrorDescription));
            serializer = serializer.Add(this.Message, nameof(this.Message));
            return serializer;
        }
    }
}
