// Replacement for the SeldeLia.DevKit.Pricing back end (outside code that cannot be had): its module
// registration, over one in-memory store.
using Microsoft.Extensions.DependencyInjection;
using SeldeLia.DevKit.Pricing.Services;
using SeldeLia.DevKit.Pricing.Services.Categories;
using SeldeLia.DevKit.Pricing.Services.Discounts;
using SeldeLia.DevKit.Pricing.Services.Plans;

namespace SeldeLia.DevKit.Pricing;

public static class Startup
{
    public static void AddPricingModule(IServiceCollection services)
    {
        services.AddSingleton<InMemoryPricingStore>();
        services.AddSingleton<IPlanCategoryService, PlanCategoryService>();
        services.AddSingleton<IPlanService, PlanService>();
        services.AddSingleton<IDiscountService, DiscountService>();
    }

    /// <summary>Nothing to migrate: the store lives in memory. Safe when AddPricingModule never ran.</summary>
    public static void UsePricingModule(IServiceProvider services, bool isDevelopment)
    {
    }
}
