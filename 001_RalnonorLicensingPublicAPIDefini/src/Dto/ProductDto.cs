/*
 * Describes one purchasable product with its price, its purchase URLs keyed by string, and its
 * discount state, and converts it to and from JSON and a readable string. It is the element type
 * of the product arrays in LoginResultDto and ProductsInfoDto. Parse reads camelCase keys,
 * ToJsonSerializer writes the same fields in the same order, and ToString shows the URL map only
 * by its entry count.
 */
using Ralnonor.Licensing.Utilities.Json;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.PublicAPI.Definition.Api.Dto
{
    public class ProductDto : IJsonDto<ProductDto>
    {
        public string? Name { get; init; }
        public string? UrlName { get; init; }
        /// <summary>
        /// Price and PriceWithoutDiscount are doubles, read with GetNumber&lt;double&gt;. Nothing
        /// here checks how they relate to the discount fields.
        /// </summary>
        public double Price { get; init; }
        public Dictionary<string, string>? PurchaseUrls { get; init; }
        public bool IsProductDiscountActive { get; init; }
        public int ProductDiscountPercent100Based { get; init; }
        public double PriceWithoutDiscount { get; init; }

        /// <summary>
        /// Each PurchaseUrls value is read by calling GetString with a null key on the deserializer
        /// passed to the lambda for that entry. The int and double fields go through GetNumber with
        /// the matching type.
        /// </summary>
        public static ProductDto Parse(JsonDeserializer deserializer)
        {
            return new ProductDto
            {
                Name = deserializer.GetString("name"),
                UrlName = deserializer.GetString("urlName"),
                Price = deserializer.GetNumber<double>("price"),
                PurchaseUrls = deserializer.GetDictionary("purchaseUrls", d => d.GetString(null)),
                IsProductDiscountActive = deserializer.GetBool("isProductDiscountActive"),
                ProductDiscountPercent100Based = deserializer.GetNumber<int>("productDiscountPercent100Based"),
                PriceWithoutDiscount = deserializer.GetNumber<double>("priceWithoutDiscount")
            };
        }

        public JsonSerializer ToJsonSerializer()
        {
            var serializer = new JsonSerializer();
            serializer = serializer.Add(this.Name, nameof(this.Name));
            serializer = serializer.Add(this.UrlName, nameof(this.UrlName));
            serializer = serializer.Add(this.Price, nameof(this.Price));
            // The dictionary goes through the Add overload that takes a converter lambda, which
            // calls System.Text.Json's JsonValue.Create. The scalar fields use plain Add overloads
            // instead.
            serializer = serializer.Add(this.PurchaseUrls, s => System.Text.Json.Nodes.JsonValue.Create(s), nameof(this.PurchaseUrls));
            serializer = serializer.Add(this.IsProductDiscountActive, nameof(this.IsProductDiscountActive));
            serializer = serializer.Add(this.ProductDiscountPercent100Based, nameof(this.ProductDiscountPercent100Based));
            serializer = serializer.Add(this.PriceWithoutDiscount, nameof(this.PriceWithoutDiscount));
            return serializer;
        }

        /// <summary>
        /// PurchaseUrls is shown by its count. The label is assembled from nameof and reads
        /// PurchaseUrls?.Count, and a null map gives a null count.
        /// </summary>
        public override string ToString()
        {
            return ToStringHelper.Create(this)
                .Add(this.Name, nameof(this.Name))
                .Add(this.UrlName, nameof(this.UrlName))
                .Add(this.Price, nameof(this.Price))
                .Add(this.PurchaseUrls?.Count, $"{nameof(this.PurchaseUrls)}?.{nameof(this.PurchaseUrls.Count)}")
                .Add(this.IsProductDiscountActive, nameof(this.IsProductDiscountActive))
                .Add(this.ProductDiscountPercent100Based, nameof(this.ProductDiscountPercent100Based))
                .Add(this.PriceWithoutDiscount, nameof(this.PriceWithoutDiscount))
                .ToString();
        }
    }
}
