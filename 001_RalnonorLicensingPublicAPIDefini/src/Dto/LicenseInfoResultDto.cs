/*
 * Carries a user's license and subscription state along with the shared status fields, and
 * converts it to and from JSON and a readable string. CreateSuccessful fills every license field
 * and sets Status to the same Success constant LoginResultDto uses. Error results come through the
 * inherited factories, which resolve codes through the table returned by GetErrorMessages.
 * CreateSuccessful, ToString, Parse and ToJsonSerializer each walk the license fields in the same
 * order, so a new field has to be added to all four to survive a round trip.
 */
using System.Text.Json.Serialization;
using Ralnonor.Licensing.Utilities.Json;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.PublicAPI.Definition.Api.Dto
{
    public class LicenseInfoResultDto : AuthenticationRelatedResultDtoBase, IJsonDto<LicenseInfoResultDto>
    {
        /// <summary>
        /// Only the two base codes plus PF1000 resolve here. Any other code passed to
        /// CreateCustomErrorStatus, or to CreateForbidden without a description, throws.
        /// </summary>
        private static readonly Dictionary<string, string> errorMessages = new Dictionary<string, string>(BaseErrorMessages)
        {
            { Reference.ErrorReportDto.PF1000InvalidSession.ErrorCode, Reference.ErrorReportDto.PF1000InvalidSession.ErrorDescription },
        };

        /// <summary>
        /// The parameters map one to one onto properties, in declaration order. The exception is
        /// isEligibleForPfTrial, which is written to two properties. ErrorCode and ErrorDescription
        /// are left null.
        /// </summary>
        public static LicenseInfoResultDto CreateSuccessful(
            bool isActive,
            string licenseType,
            string? periodType,
            string currentPeriod,
            bool isAutoRenewalActive,
            DateTime? startDate,
            DateTime? nextBillingDate,
            DateTime? endDate,
            bool isInTrialPeriod,
            bool isInDunning,
            string? dunningUrl,
            string? cancellationUrl,
            bool isEligibleForPfTrial,
            bool isEligibleForPfBundleTrial,
            string? username,
            string? email,
            bool isBetaPostflopizerLicense,
            bool isBetaMelrarelAccess)
        {
            return new LicenseInfoResultDto
            {
                Status = LoginResultDto.ResultStatus.Success,
                IsActive = isActive,
                LicenseType = licenseType,
                PeriodType = periodType,
                CurrentPeriod = currentPeriod,
                IsAutoRenewalActive = isAutoRenewalActive,
                StartDate = startDate,
                NextBillingDate = nextBillingDate,
                EndDate = endDate,
                IsInTrialPeriod = isInTrialPeriod,
                IsInDunning = isInDunning,
                DunningUrl = dunningUrl,
                CancellationUrl = cancellationUrl,
                IsEligibleForPfTrial = isEligibleForPfTrial,
                IsEligibleForTrial = isEligibleForPfTrial,
                IsEligibleForPfBundleTrial = isEligibleForPfBundleTrial,
                Username = username,
                Email = email,
                IsBetaPostflopizerLicense = isBetaPostflopizerLicense,
                IsBetaMelrarelAccess = isBetaMelrarelAccess,
            };
        }

        /// <summary>
        /// The boolean flags default to false when an instance is built through the inherited error
        /// factories, since those set only the status fields.
        /// </summary>
        public bool IsActive { get; init; }
        public string? LicenseType { get; init; }
        public string? PeriodType { get; init; }
        public string? CurrentPeriod { get; init; }
        public bool IsAutoRenewalActive { get; init; }
        /// <summary>
        /// The three dates are nullable, and CreateSuccessful passes nulls through unchanged.
        /// </summary>
        public DateTime? StartDate { get; init; }
        public DateTime? NextBillingDate { get; init; }
        public DateTime? EndDate { get; init; }
        public bool IsInTrialPeriod { get; init; }
        public bool IsInDunning { get; init; }
        /// <summary>
        /// Both URLs are plain strings. Nothing here checks them against IsInDunning or
        /// IsAutoRenewalActive.
        /// </summary>
        public string? DunningUrl { get; init; }
        public string? CancellationUrl { get; init; }
        public bool IsEligibleForTrial { get; init; }
        /// <summary>
        /// Gives System.Text.Json the key with uppercase PF. This matches the key Parse reads and
        /// the literal ToJsonSerializer writes, whereas the name derived from the property would
        /// contain Pf.
        /// </summary>
        [JsonPropertyName("isEligibleForPFTrial")]
        public bool IsEligibleForPfTrial { get; init; }
        [JsonPropertyName("isEligibleForPFBundleTrial")]
        public bool IsEligibleForPfBundleTrial { get; init; }
        public string? Username { get; init; }
        public string? Email { get; init; }
        public bool IsBetaPostflopizerLicense { get; init; }
        public bool IsBetaMelrarelAccess { get; init; }

        /// <summary>
        /// Returns this type's table, so the inherited factories resolve codes against it rather
        /// than against BaseErrorMessages.
        /// </summary>
        protected override Dictionary<string, string> GetErrorMessages()
        {
            return errorMessages;
        }

        public override string ToString()
        {
            // Lists every license field in declaration order. Unlike LoginResultDto.ToString, it
            // does not include the base string, so Status, ErrorCode and ErrorDescription do not
            // appear.
            return ToStringHelper.Create(this)
                .Add(this.IsActive, nameof(this.IsActive))
                .Add(this.LicenseType, nameof(this.LicenseType))
                .Add(this.PeriodType, nameof(this.PeriodType))
                .Add(this.CurrentPeriod, nameof(this.CurrentPeriod))
                .Add(this.IsAutoRenewalActive, nameof(this.IsAutoRenewalActive))
                .Add(this.StartDate, nameof(this.StartDate))
                .Add(this.NextBillingDate, nameof(this.NextBillingDate))
                .Add(this.EndDate, nameof(this.EndDate))
                .Add(this.IsInTrialPeriod, nameof(this.IsInTrialPeriod))
                .Add(this.IsInDunning, nameof(this.IsInDunning))
                .Add(this.DunningUrl, nameof(this.DunningUrl))
                .Add(this.CancellationUrl, nameof(this.CancellationUrl))
                .Add(this.IsEligibleForTrial, nameof(this.IsEligibleForTrial))
                .Add(this.IsEligibleForPfTrial, nameof(this.IsEligibleForPfTrial))
                .Add(this.IsEligibleForPfBundleTrial, nameof(this.IsEligibleForPfBundleTrial))
                .Add(this.Username, nameof(this.Username))
                .Add(this.Email, nameof(this.Email))
                .Add(this.IsBetaPostflopizerLicense, nameof(this.IsBetaPostflopizerLicense))
                .Add(this.IsBetaMelrarelAccess, nameof(this.IsBetaMelrarelAccess))
                .ToString();
        }

        public static LicenseInfoResultDto Parse(JsonDeserializer deserializer)
        {
            // Every key is the camelCase property name except the two PF trial flags, which are
            // spelled with uppercase PF. The dates go through GetDateTimeNullable, so they can
            // come back null.
            return new LicenseInfoResultDto
            {
                Status = deserializer.GetString("status"),
                ErrorCode = deserializer.GetString("errorCode"),
                ErrorDescription = deserializer.GetString("errorDescription"),
                IsActive = deserializer.GetBool("isActive"),
                LicenseType = deserializer.GetString("licenseType"),
                PeriodType = deserializer.GetString("periodType"),
                CurrentPeriod = deserializer.GetString("currentPeriod"),
                IsAutoRenewalActive = deserializer.GetBool("isAutoRenewalActive"),
                StartDate = deserializer.GetDateTimeNullable("startDate"),
                NextBillingDate = deserializer.GetDateTimeNullable("nextBillingDate"),
                EndDate = deserializer.GetDateTimeNullable("endDate"),
                IsInTrialPeriod = deserializer.GetBool("isInTrialPeriod"),
                IsInDunning = deserializer.GetBool("isInDunning"),
                DunningUrl = deserializer.GetString("dunningUrl"),
                CancellationUrl = deserializer.GetString("cancellationUrl"),
                IsEligibleForTrial = deserializer.GetBool("isEligibleForTrial"),
                IsEligibleForPfTrial = deserializer.GetBool("isEligibleForPFTrial"),
                IsEligibleForPfBundleTrial = deserializer.GetBool("isEligibleForPFBundleTrial"),
                Username = deserializer.GetString("username"),
                Email = deserializer.GetString("email"),
                IsBetaPostflopizerLicense = deserializer.GetBool("isBetaPostflopizerLicense"),
                IsBetaMelrarelAccess = deserializer.GetBool("isBetaMelrarelAccess")
            };
        }

        public JsonSerializer ToJsonSerializer()
        {
            var serializer = new JsonSerializer();
            // Writes the base fields first and then the license fields, in the same order as Parse
            // reads them.
            serializer = serializer.Add(this.Status, nameof(this.Status));
            serializer = serializer.Add(this.ErrorCode, nameof(this.ErrorCode));
            serializer = serializer.Add(this.ErrorDescription, nameof(this.ErrorDescription));
            serializer = serializer.Add(this.IsActive, nameof(this.IsActive));
            serializer = serializer.Add(this.LicenseType, nameof(this.LicenseType));
            serializer = serializer.Add(this.PeriodType, nameof(this.PeriodType));
            serializer = serializer.Add(this.CurrentPeriod, nameof(this.CurrentPeriod));
            serializer = serializer.Add(this.IsAutoRenewalActive, nameof(this.IsAutoRenewalActive));
            serializer = serializer.Add(this.StartDate, nameof(this.StartDate));
            serializer = serializer.Add(this.NextBillingDate, nameof(this.NextBillingDate));
            serializer = serializer.Add(this.EndDate, nameof(this.EndDate));
            serializer = serializer.Add(this.IsInTrialPeriod, nameof(this.IsInTrialPeriod));
            serializer = serializer.Add(this.IsInDunning, nameof(this.IsInDunning));
            serializer = serializer.Add(this.DunningUrl, nameof(this.DunningUrl));
            serializer = serializer.Add(this.CancellationUrl, nameof(this.CancellationUrl));
            serializer = serializer.Add(this.IsEligibleForTrial, nameof(this.IsEligibleForTrial));
            // Uses a literal instead of nameof, because nameof would give IsEligibleForPfTrial
            // with a lowercase f. The same applies to the bundle flag on the next line.
            serializer = serializer.Add(this.IsEligibleForPfTrial, "IsEligibleForPFTrial");
            serializer = serializer.Add(this.IsEligibleForPfBundleTrial, "IsEligibleForPFBundleTrial");
            serializer = serializer.Add(this.Username, nameof(this.Username));
            serializer = serializer.Add(this.Email, nameof(this.Email));
            serializer = serializer.Add(this.IsBetaPostflopizerLicense, nameof(this.IsBetaPostflopizerLicense));
            serializer = serializer.Add(this.IsBetaMelrarelAccess, nameof(this.IsBetaMelrarelAccess));
            return serializer;
        }
    }
}
