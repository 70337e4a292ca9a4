// Replacement for the SeldeLia.DevKit.Pricing back end (outside code that cannot be had): the DTOs,
// with the members the module reads and writes.
using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Contracts.Domain;
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Core.Helpers;
using SeldeLia.DevKit.Pricing.Domain.Categories;
using SeldeLia.DevKit.Pricing.Domain.Discounts;
using SeldeLia.DevKit.Pricing.Domain.Plans;

namespace SeldeLia.DevKit.Pricing.Dtos;

public class GetPlanCategoryDto
{
    public string Id { get; set; } = "";
    public string DisplayName { get; set; } = "";
    public string SystemName { get; set; } = "";
    public PlanCategoryType CategoryType { get; set; }
    public SubscriptionType SubscriptionType { get; set; }
    public DateTimeDto CreationTime { get; set; } = new(default);
}

public class CreatePlanCategoryDto
{
    [Required] public string DisplayName { get; set; } = "";
    [Required] public string SystemName { get; set; } = "";
    public PlanCategoryType CategoryType { get; set; }
    public SubscriptionType SubscriptionType { get; set; }
}

public class UpdatePlanCategoryDto : CreatePlanCategoryDto;

public class GetPlanDto
{
    public string Id { get; set; } = "";
    public string DisplayName { get; set; } = "";
    public string SystemName { get; set; } = "";
    public string CategoryId { get; set; } = "";
    public BillingCycle BillingCycle { get; set; }
    public decimal? OneTimePrice { get; set; }
    public decimal? RecurringPrice { get; set; }
    public decimal? DiscountedOneTimePrice { get; set; }
    public decimal? DiscountedRecurringPrice { get; set; }
    public int Level { get; set; }
    public string? DiscountId { get; set; }
    public DiscountState? DiscountState { get; set; }
    public string Description { get; set; } = "";
    public string Features { get; set; } = "";
    public PlanStatus Status { get; set; }
    public Dictionary<string, string> Attributes { get; set; } = [];
    public int GracePeriodDays { get; set; }
    public int OrdersCount { get; set; }
    public DateTimeDto CreationTime { get; set; } = new(default);
}

public class CreatePlanDto
{
    [Required] public string DisplayName { get; set; } = "";
    [Required] public string SystemName { get; set; } = "";
    [Required] public string CategoryId { get; set; } = "";
    public BillingCycle BillingCycle { get; set; }
    public decimal? OneTimePrice { get; set; }
    public decimal? RecurringPrice { get; set; }
    public int Level { get; set; }
    public string? DiscountId { get; set; }
    public string Description { get; set; } = "";
    public string Features { get; set; } = "";
    public PlanStatus Status { get; set; }
    public Dictionary<string, string> Attributes { get; set; } = [];
    public int GracePeriodDays { get; set; }
}

public class UpdatePlanDto : CreatePlanDto;

public class SearchPlansInputDto : SearchInputDto
{
    public string? Term { get; set; }
    public PlanStatus? Status { get; set; }
    public BillingCycle? BillingCycle { get; set; }
    public DateTime? FromDateTime { get; set; }
    public DateTime? ToDateTime { get; set; }
    public SortOrder SortOrder { get; set; }
    public string? DiscountId { get; set; }
}

public class GetDiscountDto
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    public DiscountType Type { get; set; }
    public DiscountStatus Status { get; set; }
    public DiscountState State { get; set; }
    public decimal FirstCycleValue { get; set; }
    public decimal SubsequentCycleValue { get; set; }
    public DateTimeOffset StartDateTime { get; set; }
    public DateTimeOffset EndDateTime { get; set; }
    public int PlansCount { get; set; }
    public int OrdersCount { get; set; }
    public DateTimeDto CreationTime { get; set; } = new(default);
}

public class CreateDiscountDto
{
    [Required] public string Name { get; set; } = "";
    public DiscountType Type { get; set; }
    public DiscountStatus Status { get; set; }
    public decimal FirstCycleValue { get; set; }
    public decimal SubsequentCycleValue { get; set; }
    public DateTime StartDateTime { get; set; } = DateTime.Today;
    public DateTime EndDateTime { get; set; } = DateTime.Today.AddMonths(1);
}

public class UpdateDiscountDto : CreateDiscountDto;

public class SearchDiscountsInputDto : SearchInputDto
{
    public string? Term { get; set; }
    public DiscountType? Type { get; set; }
    public DiscountState? State { get; set; }
}
