// Replacement for the SeldeLia.DevKit.Pricing back end (outside code that cannot be had): the three
// services over one in-memory store, with the rules the pages show.
using System.Text.Json;
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Contracts.Results;
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Core.Helpers;
using SeldeLia.DevKit.Pricing.Domain.Discounts;
using SeldeLia.DevKit.Pricing.Domain.Plans;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Services.Categories;
using SeldeLia.DevKit.Pricing.Services.Discounts;
using SeldeLia.DevKit.Pricing.Services.Plans;

namespace SeldeLia.DevKit.Pricing.Services;

/// <summary>One record a category, plan or discount: its id, creation time and the last saved input.</summary>
public class StoredItem<T>(T data)
{
    public string Id { get; } = Guid.NewGuid().ToString("N");
    public DateTimeOffset CreatedAt { get; } = DateTimeOffset.Now;
    public T Data { get; set; } = data;
}

public class InMemoryPricingStore
{
    public object Lock { get; } = new();
    public List<StoredItem<CreatePlanCategoryDto>> Categories { get; } = [];
    public List<StoredItem<CreatePlanDto>> Plans { get; } = [];
    public List<StoredItem<CreateDiscountDto>> Discounts { get; } = [];

    /// <summary>A copy of what the form sent, so later edits of the form don't change the store.</summary>
    public static T Copy<T>(T input) => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(input))!;

    public static string? Blank(string? id) => id.IsNullOrEmptyOrWhiteSpace() ? null : id;

    public static SearchOutputDto<T> Page<T>(IEnumerable<T> items, SearchInputDto input)
    {
        var list = items.ToList();
        return new SearchOutputDto<T>
        {
            Items = list.Skip((Math.Max(input.PageNumber, 1) - 1) * input.RecordsPerPage).Take(input.RecordsPerPage).ToList(),
            TotalRecords = list.Count
        };
    }

    public DiscountState StateOf(CreateDiscountDto discount, DateTimeOffset now)
    {
        if (discount.Status == DiscountStatus.Disable)
            return DiscountState.Disabled;
        if (now < new DateTimeOffset(discount.StartDateTime))
            return DiscountState.NotStarted;
        return now > new DateTimeOffset(discount.EndDateTime) ? DiscountState.Expired : DiscountState.Active;
    }

    public GetDiscountDto ToDto(StoredItem<CreateDiscountDto> item, DateTimeOffset now) => new()
    {
        Id = item.Id,
        Name = item.Data.Name,
        Type = item.Data.Type,
        Status = item.Data.Status,
        State = StateOf(item.Data, now),
        FirstCycleValue = item.Data.FirstCycleValue,
        SubsequentCycleValue = item.Data.SubsequentCycleValue,
        StartDateTime = new DateTimeOffset(item.Data.StartDateTime),
        EndDateTime = new DateTimeOffset(item.Data.EndDateTime),
        PlansCount = Plans.Count(plan => plan.Data.DiscountId == item.Id),
        OrdersCount = 0,
        CreationTime = new DateTimeDto(item.CreatedAt)
    };

    public GetPlanDto ToDto(StoredItem<CreatePlanDto> item, DateTimeOffset now)
    {
        var data = item.Data;
        var discount = Discounts.FirstOrDefault(d => d.Id == data.DiscountId);
        var state = discount == null ? (DiscountState?)null : StateOf(discount.Data, now);
        var active = state == DiscountState.Active;
        return new GetPlanDto
        {
            Id = item.Id,
            DisplayName = data.DisplayName,
            SystemName = data.SystemName,
            CategoryId = data.CategoryId,
            BillingCycle = data.BillingCycle,
            OneTimePrice = data.OneTimePrice,
            RecurringPrice = data.RecurringPrice,
            DiscountedOneTimePrice = active ? Discounted(data.OneTimePrice, discount!.Data.Type, discount.Data.FirstCycleValue) : null,
            DiscountedRecurringPrice = active ? Discounted(data.RecurringPrice, discount!.Data.Type, discount.Data.SubsequentCycleValue) : null,
            Level = data.Level,
            DiscountId = data.DiscountId,
            DiscountState = state,
            Description = data.Description,
            Features = data.Features,
            Status = data.Status,
            Attributes = new Dictionary<string, string>(data.Attributes),
            GracePeriodDays = data.GracePeriodDays,
            OrdersCount = 0,
            CreationTime = new DateTimeDto(item.CreatedAt)
        };
    }

    /// <summary>A percent of the price, or an amount in the currency, taken off; never below 0.</summary>
    public static decimal? Discounted(decimal? price, DiscountType type, decimal value)
    {
        if (price == null)
            return null;
        var off = type == DiscountType.Percentage ? price.Value * value / 100 : value;
        return Math.Max(price.Value - off, 0);
    }
}

public class PlanCategoryService(InMemoryPricingStore store) : IPlanCategoryService
{
    public Task<Result<IEnumerable<GetPlanCategoryDto>>> GetCategories()
    {
        lock (store.Lock)
            return Task.FromResult(Result<IEnumerable<GetPlanCategoryDto>>.Success(store.Categories.Select(ToDto).ToList()));
    }

    public Task<Result<GetPlanCategoryDto>> GetCategory(string id)
    {
        lock (store.Lock)
        {
            var item = store.Categories.FirstOrDefault(c => c.Id == id);
            return Task.FromResult(item == null
                ? Result<GetPlanCategoryDto>.Failure($"No category with id {id}.")
                : Result<GetPlanCategoryDto>.Success(ToDto(item)));
        }
    }

    public Task<Result<string>> CreateCategory(CreatePlanCategoryDto input)
    {
        lock (store.Lock)
        {
            if (SystemNameTaken(input.SystemName, null))
                return Task.FromResult(Result<string>.Failure($"The system name {input.SystemName} is already taken."));
            var item = new StoredItem<CreatePlanCategoryDto>(InMemoryPricingStore.Copy(input));
            store.Categories.Add(item);
            return Task.FromResult(Result<string>.Success(item.Id, "Category created."));
        }
    }

    public Task<Result> UpdateCategory(string id, UpdatePlanCategoryDto input)
    {
        lock (store.Lock)
        {
            var item = store.Categories.FirstOrDefault(c => c.Id == id);
            if (item == null)
                return Task.FromResult(Result.Failure($"No category with id {id}."));
            if (SystemNameTaken(input.SystemName, id))
                return Task.FromResult(Result.Failure($"The system name {input.SystemName} is already taken."));
            item.Data = InMemoryPricingStore.Copy<CreatePlanCategoryDto>(input);
            return Task.FromResult(Result.Success("Category updated."));
        }
    }

    private bool SystemNameTaken(string systemName, string? exceptId) =>
        store.Categories.Any(c => c.Id != exceptId && string.Equals(c.Data.SystemName, systemName, StringComparison.OrdinalIgnoreCase));

    private static GetPlanCategoryDto ToDto(StoredItem<CreatePlanCategoryDto> item) => new()
    {
        Id = item.Id,
        DisplayName = item.Data.DisplayName,
        SystemName = item.Data.SystemName,
        CategoryType = item.Data.CategoryType,
        SubscriptionType = item.Data.SubscriptionType,
        CreationTime = new DateTimeDto(item.CreatedAt)
    };
}

public class PlanService(InMemoryPricingStore store) : IPlanService
{
    public Task<Result<GetPlanDto>> GetPlan(string id)
    {
        lock (store.Lock)
        {
            var item = store.Plans.FirstOrDefault(p => p.Id == id);
            return Task.FromResult(item == null
                ? Result<GetPlanDto>.Failure($"No plan with id {id}.")
                : Result<GetPlanDto>.Success(store.ToDto(item, DateTimeOffset.Now)));
        }
    }

    public Task<Result<string>> CreatePlan(CreatePlanDto input)
    {
        lock (store.Lock)
        {
            var error = Check(input, null);
            if (error != null)
                return Task.FromResult(Result<string>.Failure(error));
            var item = new StoredItem<CreatePlanDto>(Normalized(input));
            store.Plans.Add(item);
            return Task.FromResult(Result<string>.Success(item.Id, "Plan created."));
        }
    }

    public Task<Result> UpdatePlan(string id, UpdatePlanDto input)
    {
        lock (store.Lock)
        {
            var item = store.Plans.FirstOrDefault(p => p.Id == id);
            var error = item == null ? $"No plan with id {id}." : Check(input, id);
            if (error != null)
                return Task.FromResult(Result.Failure(error));
            item!.Data = Normalized(input);
            return Task.FromResult(Result.Success("Plan updated."));
        }
    }

    public Task<Result<SearchOutputDto<GetPlanDto>>> SearchPlans(SearchPlansInputDto input)
    {
        lock (store.Lock)
        {
            var discountId = InMemoryPricingStore.Blank(input.DiscountId);
            var plans = store.Plans.Where(p =>
                (input.Term.IsNullOrEmptyOrWhiteSpace()
                 || p.Data.DisplayName.Contains(input.Term!, StringComparison.OrdinalIgnoreCase)
                 || p.Data.SystemName.Contains(input.Term!, StringComparison.OrdinalIgnoreCase))
                && (input.Status == null || p.Data.Status == input.Status)
                && (input.BillingCycle == null || p.Data.BillingCycle == input.BillingCycle)
                && (input.FromDateTime == null || p.CreatedAt.LocalDateTime.Date >= input.FromDateTime.Value.Date)
                && (input.ToDateTime == null || p.CreatedAt.LocalDateTime.Date <= input.ToDateTime.Value.Date)
                && (discountId == null || p.Data.DiscountId == discountId));
            plans = input.SortOrder == SortOrder.Ascending ? plans.OrderBy(p => p.CreatedAt) : plans.OrderByDescending(p => p.CreatedAt);
            var now = DateTimeOffset.Now;
            return Task.FromResult(Result<SearchOutputDto<GetPlanDto>>.Success(
                InMemoryPricingStore.Page(plans.Select(p => store.ToDto(p, now)), input)));
        }
    }

    public Task<Result<IEnumerable<GetPlanDto>>> GetActivePlans(string? categorySystemName)
    {
        lock (store.Lock)
        {
            string? categoryId = null;
            if (!categorySystemName.IsNullOrEmptyOrWhiteSpace())
            {
                categoryId = store.Categories.FirstOrDefault(c =>
                    string.Equals(c.Data.SystemName, categorySystemName, StringComparison.OrdinalIgnoreCase))?.Id;
                if (categoryId == null)
                    return Task.FromResult(Result<IEnumerable<GetPlanDto>>.Failure($"No category with system name {categorySystemName}."));
            }

            var now = DateTimeOffset.Now;
            var plans = store.Plans
                .Where(p => p.Data.Status == PlanStatus.Enable && (categoryId == null || p.Data.CategoryId == categoryId))
                .OrderBy(p => p.Data.Level)
                .Select(p => store.ToDto(p, now))
                .ToList();
            return Task.FromResult(Result<IEnumerable<GetPlanDto>>.Success(plans));
        }
    }

    private string? Check(CreatePlanDto input, string? exceptId)
    {
        if (store.Categories.All(c => c.Id != input.CategoryId))
            return $"No category with id {input.CategoryId}.";
        var discountId = InMemoryPricingStore.Blank(input.DiscountId);
        if (discountId != null && store.Discounts.All(d => d.Id != discountId))
            return $"No discount with id {discountId}.";
        return store.Plans.Any(p => p.Id != exceptId && string.Equals(p.Data.SystemName, input.SystemName, StringComparison.OrdinalIgnoreCase))
            ? $"The system name {input.SystemName} is already taken."
            : null;
    }

    private static CreatePlanDto Normalized(CreatePlanDto input)
    {
        var data = InMemoryPricingStore.Copy(input);
        data.DiscountId = InMemoryPricingStore.Blank(data.DiscountId);
        return data;
    }
}

public class DiscountService(InMemoryPricingStore store) : IDiscountService
{
    public Task<Result<GetDiscountDto>> GetDiscount(string id)
    {
        lock (store.Lock)
        {
            var item = store.Discounts.FirstOrDefault(d => d.Id == id);
            return Task.FromResult(item == null
                ? Result<GetDiscountDto>.Failure($"No discount with id {id}.")
                : Result<GetDiscountDto>.Success(store.ToDto(item, DateTimeOffset.Now)));
        }
    }

    public Task<Result<string>> CreateDiscount(CreateDiscountDto input)
    {
        lock (store.Lock)
        {
            if (input.EndDateTime < input.StartDateTime)
                return Task.FromResult(Result<string>.Failure(EndBeforeStart));
            var item = new StoredItem<CreateDiscountDto>(InMemoryPricingStore.Copy(input));
            store.Discounts.Add(item);
            return Task.FromResult(Result<string>.Success(item.Id, "Discount created."));
        }
    }

    public Task<Result> UpdateDiscount(string id, UpdateDiscountDto input)
    {
        lock (store.Lock)
        {
            var item = store.Discounts.FirstOrDefault(d => d.Id == id);
            if (item == null)
                return Task.FromResult(Result.Failure($"No discount with id {id}."));
            if (input.EndDateTime < input.StartDateTime)
                return Task.FromResult(Result.Failure(EndBeforeStart));
            item.Data = InMemoryPricingStore.Copy<CreateDiscountDto>(input);
            return Task.FromResult(Result.Success("Discount updated."));
        }
    }

    public Task<Result<SearchOutputDto<GetDiscountDto>>> SearchDiscounts(SearchDiscountsInputDto input)
    {
        lock (store.Lock)
        {
            var now = DateTimeOffset.Now;
            var discounts = store.Discounts
                .OrderByDescending(d => d.CreatedAt)
                .Select(d => store.ToDto(d, now))
                .Where(d => (input.Term.IsNullOrEmptyOrWhiteSpace() || d.Name.Contains(input.Term!, StringComparison.OrdinalIgnoreCase))
                            && (input.Type == null || d.Type == input.Type)
                            && (input.State == null || d.State == input.State));
            return Task.FromResult(Result<SearchOutputDto<GetDiscountDto>>.Success(InMemoryPricingStore.Page(discounts, input)));
        }
    }

    public Task<Result<IDictionary<string, string>>> GetAllDiscountNames()
    {
        lock (store.Lock)
            return Task.FromResult(Result<IDictionary<string, string>>.Success(store.Discounts.ToDictionary(d => d.Id, d => d.Data.Name)));
    }

    private const string EndBeforeStart = "The end of the discount comes before its start.";
}
