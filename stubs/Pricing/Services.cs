// Replacement for the SeldeLia.DevKit.Pricing back end (outside code that cannot be had): the service
// contracts the module calls. InMemoryPricingStore.cs implements them.
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Contracts.Results;
using SeldeLia.DevKit.Pricing.Dtos;

namespace SeldeLia.DevKit.Pricing.Services.Categories
{
    public interface IPlanCategoryService
    {
        Task<Result<IEnumerable<GetPlanCategoryDto>>> GetCategories();
        Task<Result<GetPlanCategoryDto>> GetCategory(string id);
        Task<Result<string>> CreateCategory(CreatePlanCategoryDto input);
        Task<Result> UpdateCategory(string id, UpdatePlanCategoryDto input);
    }
}

namespace SeldeLia.DevKit.Pricing.Services.Plans
{
    public interface IPlanService
    {
        Task<Result<GetPlanDto>> GetPlan(string id);
        Task<Result<string>> CreatePlan(CreatePlanDto input);
        Task<Result> UpdatePlan(string id, UpdatePlanDto input);
        Task<Result<SearchOutputDto<GetPlanDto>>> SearchPlans(SearchPlansInputDto input);
        Task<Result<IEnumerable<GetPlanDto>>> GetActivePlans(string? categorySystemName);
    }
}

namespace SeldeLia.DevKit.Pricing.Services.Discounts
{
    public interface IDiscountService
    {
        Task<Result<GetDiscountDto>> GetDiscount(string id);
        Task<Result<string>> CreateDiscount(CreateDiscountDto input);
        Task<Result> UpdateDiscount(string id, UpdateDiscountDto input);
        Task<Result<SearchOutputDto<GetDiscountDto>>> SearchDiscounts(SearchDiscountsInputDto input);
        Task<Result<IDictionary<string, string>>> GetAllDiscountNames();
    }
}
