/*
 * Carries the result of a login or a session lookup: the shared status fields plus an optional
 * session, product list and product info, each of which is itself a JSON DTO. Parse builds the
 * nested objects through GetDto and GetDtoArray, and ToJsonSerializer writes them back by handing
 * the nested DTOs to the serializer. Error results come from the inherited factories, which
 * resolve codes against this type's errorMessages table.
 */
using Ralnonor.Licensing.PublicAPI.Definition.Api.Reference;
using Ralnonor.Licensing.Utilities.Json;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.PublicAPI.Definition.Api.Dto
{
    public class LoginResultDto : AuthenticationRelatedResultDtoBase, IJsonDto<LoginResultDto>
    {
        /// <summary>
        /// Holds the success status string that both this type and LicenseInfoResultDto assign to
        /// Status.
        /// </summary>
        public static class ResultStatus
        {
            public const string Success = "Success";
        }

        /// <summary>
        /// Sets only Status and Session. Products, ProductsInfo and the error fields stay null.
        /// </summary>
        public static LoginResultDto CreateSuccessful(SessionDto sessionDto)
        {
            return new LoginResultDto
            {
                Status = ResultStatus.Success,
                Session = sessionDto
            };
        }

        public SessionDto? Session { get; init; }
        /// <summary>
        /// The product list can arrive here directly and also inside ProductsInfo, and Parse reads
        /// the two from separate keys.
        /// </summary>
        public ProductDto[]? Products { get; init; }
        public ProductsInfoDto? ProductsInfo { get; init; }

        /// <summary>
        /// Contains the base codes plus the local activation, support, key, activation and session
        /// codes. PF03 to PF06 and PF11 are absent, so the lookup factories throw for them.
        /// </summary>
        private static readonly Dictionary<string, string> errorMessages = new Dictionary<string, string>(BaseErrorMessages)
        {
            { ErrorReportDto.PF07NoLocalActivation.ErrorCode, ErrorReportDto.PF07NoLocalActivation.ErrorDescription },
            { ErrorReportDto.PF08PleaseContactSupport.ErrorCode, ErrorReportDto.PF08PleaseContactSupport.ErrorDescription },
            { ErrorReportDto.PF09IncorrectProductKey.ErrorCode, ErrorReportDto.PF09IncorrectProductKey.ErrorDescription },
            { ErrorReportDto.PF10ActivationError.ErrorCode, ErrorReportDto.PF10ActivationError.ErrorDescription },
            { ErrorReportDto.PF1000InvalidSession.ErrorCode, ErrorReportDto.PF1000InvalidSession.ErrorDescription },
        };

        protected override Dictionary<string, string> GetErrorMessages()
        {
            return errorMessages;
        }

        /// <summary>
        /// Starts with the base string for the three status fields. Products is shown only by its
        /// length through ?., so a null array yields a null count instead of throwing.
        /// </summary>
        public override string ToString()
        {
            return ToStringHelper.Create(this)
                .AddValue(base.ToString())
                .Add(this.Session, nameof(this.Session))
                .Add(this.Products?.Length, nameof(this.Products) + "?.Length")
                .Add(this.ProductsInfo, nameof(this.ProductsInfo))
                .ToString();
        }

        /// <summary>
        /// Nested objects come from GetDto and GetDtoArray under the keys session, products and
        /// productsInfo, and each of them may be null.
        /// </summary>
        public static LoginResultDto Parse(JsonDeserializer deserializer)
        {
            return new LoginResultDto
            {
                Status = deserializer.GetString("status"),
                ErrorCode = deserializer.GetString("errorCode"),
                ErrorDescription = deserializer.GetString("errorDescription"),
                Session = deserializer.GetDto<SessionDto>("session"),
                Products = deserializer.GetDtoArray<ProductDto>("products"),
                ProductsInfo = deserializer.GetDto<ProductsInfoDto>("productsInfo")
            };
        }

        public JsonSerializer ToJsonSerializer()
        {
            var serializer = new JsonSerializer();
            serializer = serializer.Add(this.Status, nameof(this.Status));
            serializer = serializer.Add(this.ErrorCode, nameof(this.ErrorCode));
            serializer = serializer.Add(this.ErrorDescription, nameof(this.ErrorDescription));
            // The nested DTOs are handed to Add whole, in the same order as Parse reads them.
            serializer = serializer.Add(this.Session, nameof(this.Session));
            serializer = serializer.Add(this.Products, nameof(this.Products));
            serializer = serializer.Add(this.ProductsInfo, nameof(this.ProductsInfo));
            return serializer;
        }
    }
}
