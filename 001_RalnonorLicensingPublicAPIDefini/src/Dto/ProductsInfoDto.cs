/*
 * Groups a product list with a shared discount flag and percent, and converts them to and from
 * JSON. Each product is parsed and written as a nested ProductDto, and LoginResultDto carries this
 * object as ProductsInfo.
 */
using Ralnonor.Licensing.Utilities.Json;

namespace Ralnonor.Licensing.PublicAPI.Definition.Api.Dto
{
    public class ProductsInfoDto : IJsonDto<ProductsInfoDto>
    {
        public ProductDto[]? Products { get; init; }
        /// <summary>
        /// Unlike Products, the two discount fields have public setters, so they can be changed
        /// after construction.
        /// </summary>
        public bool IsDiscountActive { get; set; }
        public int DiscountPercent100Based { get; set; }

        public static ProductsInfoDto Parse(JsonDeserializer deserializer)
        {
            return new ProductsInfoDto
            {
                Products = deserializer.GetDtoArray<ProductDto>("products"),
                IsDiscountActive = deserializer.GetBool("isDiscountActive"),
                DiscountPercent100Based = deserializer.GetNumber<int>("discountPercent100Based")
            };
        }

        public JsonSerializer ToJsonSerializer()
        {
            var serializer = new JsonSerializer();
            // Writes the array as nested DTOs, in the same order as Parse reads the fields.
            serializer = serializer.Add(this.Products, nameof(this.Products));
            serializer = serializer.Add(this.IsDiscountActive, nameof(this.IsDiscountActive));
            serializer = serializer.Add(this.DiscountPercent100Based, nameof(this.DiscountPercent100Based));
            return serializer;
        }
    }
}
