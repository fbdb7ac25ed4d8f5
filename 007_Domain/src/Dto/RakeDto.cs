using Domain.Json;
using Domain.Task;

namespace Domain.Dto
{
    public record RakeDto : IJsonDto<RakeDto>
    {
        public double Amount { get; init; }
        public double? Cap { get; init; }

        /// <summary>
        /// A null task rake maps to a null DTO, so callers can pass an absent rake straight
        /// through.
        /// </summary>
        public static RakeDto? ToDto(Rake? decoded) => decoded == null ? null : new RakeDto()
        {
            Amount = decoded.Amount,
            Cap = decoded.Cap,
        };

        public static Rake? FromDto(RakeDto? encoded) => encoded == null ? null : new Rake()
        {
            Amount = encoded.Amount,
            Cap = encoded.Cap,
        };

        public static RakeDto Parse(JsonDeserializer deserializer)
            => deserializer.Parse(p => new RakeDto()
            {
                Amount = p.GetNumber<double>(nameof(Amount)),
                Cap = p.GetNumberNullable<double>(nameof(Cap)),
            });

        public JsonSerializer ToJsonSerializer()
        {
            var serializer = new JsonSerializer();
            serializer = serializer.Add(Amount, nameof(Amount));
            serializer = serializer.Add(Cap, nameof(Cap));
            return serializer;
        }

        /// <summary>
        /// Empty when no positive amount is set or the cap is set but not positive; a 5% rake
        /// with no cap is not empty.
        /// </summary>
        public bool IsEmpty => Amount <= 0 || Cap is <= 0;

    }
}
