/*
 * A Blazor modal form that creates a pricing plan or edits an existing one, switching mode on
 * whether PlanId has content. On initialization it loads plan categories, then either loads the
 * plan into the editable CreatePlanDto or fills a default description and features. It then loads
 * discount names and recomputes the CSS classes that hide billing fields. On submit, Input goes to
 * CreatePlan, or is copied into an UpdatePlanDto for UpdatePlan, and the result passes through
 * toast, message-publishing and modal-closing extensions. The attribute helpers edit
 * Input.Attributes in place.
 */
using Blazored.Modal;
using Blazored.Modal.Services;
using Blazored.Toast.Services;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Contracts.Domain;
using SeldeLia.DevKit.Contracts.Services;
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Pricing.Domain.Categories;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Resources;
using SeldeLia.DevKit.Pricing.Services.Categories;
using SeldeLia.DevKit.Pricing.Services.Discounts;
using SeldeLia.DevKit.Pricing.Services.Plans;
using SeldeLia.DevKit.Pricing.UI.Helpers;
using SeldeLia.DevKit.Web.Blazor.Server.CookieAuthentication;
using SeldeLia.DevKit.Web.Blazor.Server.Extensions;
using SeldeLia.DevKit.Web.Blazor.Server.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components;

[Authorize]
public partial class CreateOrUpdatePlan : ComponentBase
{
    [Parameter] public string PlanId { get; set; }

    [CascadingParameter] protected BlazoredModalInstance ModalInstance { get; set; }

    [Inject] private ISettingAccessorService SettingAccessorService { get; set; }

    [Inject] private ICurrentUser CurrentUser { get; set; }

    [Inject] private MessageService MessageService { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; }

    [Inject] private IStringLocalizer<CoreResource> CoreLocalizer { get; set; }

    [Inject] private IStringLocalizer<PricingResource> PricingLocalizer { get; set; }

    [Inject] private IPlanCategoryService PlanCategoryService { get; set; }

    [Inject] private IPlanService PlanService { get; set; }

    [Inject] private IDiscountService DiscountService { get; set; }

    [Inject] private IModalService ModalService { get; set; }

    [Inject] private IToastService ToastService { get; set; }

    [Inject] private ICookieAuthenticationService CookieAuthenticationService { get; set; }

    protected IDictionary<string, string> AllDiscountNames = new Dictionary<string, string>();
    protected GetPlanDto Plan = new GetPlanDto();
    protected CreatePlanDto Input = new CreatePlanDto();
    protected string OnOneTimeBillingCycleCssClass = "";
    protected string OnProductPlanTypeCssClass = "";
    protected bool IsUpdate;
    protected IEnumerable<GetPlanCategoryDto> PlansCategories = new List<GetPlanCategoryDto>();

    protected override async Task OnInitializedAsync()
    {
        // Update mode holds whenever PlanId has non-whitespace content; a null, empty or
        // whitespace id means create mode.
        IsUpdate = !PlanId.IsNullOrEmptyOrWhiteSpace();
        // Categories load first because CategoryIdChanged, at the end of this method, looks up the
        // selected category among them.
        await LoadCategories();
        if (IsUpdate)
            await GetPlan();
        else
            SetDefaultValues();
        await GetAllDiscountNames();
        // BillingCycleChanged runs before CategoryIdChanged. A non-product category forces OneTime
        // and hides the billing cycle, whatever BillingCycleChanged set.
        BillingCycleChanged();
        CategoryIdChanged();
    }

    protected virtual async Task LoadCategories()
    {
        var result = await PlanCategoryService.GetCategories();
        if (result.IsSuccess)
            PlansCategories = result.Value;
        else
            result.ShowErrorToast(ToastService);
    }

    protected virtual async Task GetPlan()
    {
        var result = await PlanService.GetPlan(PlanId);
        if (!result.IsSuccess)
        {
            // After a failed load, Input keeps its empty CreatePlanDto, so the form shows blank
            // values while still in update mode.
            result.ShowErrorToast(ToastService);
            return;
        }

        Plan = result.Value;
        // Attributes and Features are assigned, not copied, so attribute edits on Input also
        // change Plan's collection.
        Input = new CreatePlanDto
        {
            DisplayName = Plan.DisplayName,
            SystemName = Plan.SystemName,
            CategoryId = Plan.CategoryId,
            BillingCycle = Plan.BillingCycle,
            OneTimePrice = Plan.OneTimePrice,
            Level = Plan.Level,
            RecurringPrice = Plan.RecurringPrice,
            DiscountId = Plan.DiscountId,
            Description = Plan.Description,
            Features = Plan.Features,
            Status = Plan.Status,
            Attributes = Plan.Attributes,
            GracePeriodDays = Plan.GracePeriodDays
        };
    }

    protected virtual async Task HandleCreateOrUpdatePlan()
    {
        if (!IsUpdate)
        {
            var result = await PlanService.CreatePlan(Input);
            result
                .ShowToast(ToastService)
                .PublishMessage(MessageService, Constants.PLAN_CREATED)
                .CloseModal(ModalInstance);
            return;
        }

        // Mirrors the mapping in GetPlan. A field added to the DTOs must be added to both
        // mappings, or it is silently dropped on update.
        var input = new UpdatePlanDto
        {
            DisplayName = Input.DisplayName,
            SystemName = Input.SystemName,
            CategoryId = Input.CategoryId,
            BillingCycle = Input.BillingCycle,
            Level = Input.Level,
            OneTimePrice = Input.OneTimePrice,
            RecurringPrice = Input.RecurringPrice,
            DiscountId = Input.DiscountId,
            Description = Input.Description,
            Features = Input.Features,
            Status = Input.Status,
            Attributes = Input.Attributes,
            GracePeriodDays = Input.GracePeriodDays
        };

        // The plan is addressed by the PlanId parameter, not by an id on the loaded Plan.
        var updateResult = await PlanService.UpdatePlan(PlanId, input);
        updateResult
            .ShowToast(ToastService)
            .PublishMessage(MessageService, Constants.PLAN_UPDATED)
            .CloseModal(ModalInstance);
    }

    protected virtual async Task GetAllDiscountNames()
    {
        var result = await DiscountService.GetAllDiscountNames();
        if (result.IsSuccess)
            AllDiscountNames = result.Value;
        else
            result.ShowErrorToast(ToastService);
    }

    protected virtual void BillingCycleChanged()
    {
        // "d-none" hides the elements bound to this class when the plan is billed once.
        if (Input.BillingCycle == BillingCycle.OneTime)
            OnOneTimeBillingCycleCssClass = "d-none";
        else
            OnOneTimeBillingCycleCssClass = "";
    }

    protected virtual void CategoryIdChanged()
    {
        // FirstOrDefault gives null when no category matches, for example an unset CategoryId or a
        // failed category load. That case is treated like a Product category.
        var category = PlansCategories.FirstOrDefault(c => c.Id == Input.CategoryId);
        if (category == null || category.CategoryType == PlanCategoryType.Product)
        {
            OnProductPlanTypeCssClass = "";
        }
        else
        {
            // Non-product categories are always one-time, so the cycle is overwritten and both the
            // plan-type and billing-cycle elements are hidden.
            Input.BillingCycle = BillingCycle.OneTime;
            OnProductPlanTypeCssClass = "d-none";
            OnOneTimeBillingCycleCssClass = "d-none";
        }
    }

    protected virtual void AddAttribute()
    {
        var existingAttributes = GetExistingAttributes();
        // Attributes is refilled from the snapshot, with the new key added before the existing
        // entries.
        Input.Attributes.Clear();

        // The search starts at count + 1 and steps up past taken keys. With {Attribute1,
        // Attribute3}, the count is 2, Attribute3 is taken, so Attribute4 is added. With
        // {Attribute2}, Attribute3 is added.
        var attributeIndex = existingAttributes.Count;
        var newAttributeKey = $"Attribute{attributeIndex + 1}";

        while (existingAttributes.ContainsKey(newAttributeKey))
        {
            attributeIndex++;
            newAttributeKey = $"Attribute{attributeIndex + 1}";
        }
        
        Input.Attributes[newAttributeKey] = "";
        
        foreach (var kvp in existingAttributes)
        {
            Input.Attributes[kvp.Key] = kvp.Value;
        }
    }

    protected virtual IDictionary<string, string> GetExistingAttributes()
    {
        // A separate copy is required because AddAttribute clears Input.Attributes next; reading
        // the live dictionary would lose every existing entry.
        return new Dictionary<string, string>(Input.Attributes);
    }

    protected virtual void RemoveAttribute(string key)
    {
        // An unknown key is ignored.
        if (Input.Attributes.ContainsKey(key)) Input.Attributes.Remove(key);
    }

    protected virtual void UpdateAttributeKey(string oldKey, string newKey)
    {
        // A blank new key, or one already in use, makes the rename a no-op, so the old key and its
        // value stay. A missing oldKey also does nothing.
        if (string.IsNullOrWhiteSpace(newKey) || Input.Attributes.ContainsKey(newKey)) return;

        if (Input.Attributes.TryGetValue(oldKey, out var value))
        {
            Input.Attributes.Remove(oldKey);
            Input.Attributes[newKey] = value;
        }
    }

    protected virtual void UpdateAttributeValue(string key, string newValue)
    {
        // A null value is stored as an empty string; an unknown key is ignored rather than added.
        if (Input.Attributes.ContainsKey(key)) Input.Attributes[key] = newValue ?? "";
    }

    protected virtual void SetDefaultValues()
    {
        // These defaults run only in create mode; in update mode GetPlan supplies the plan's own
        // description and features.
        Input.Description = PricingLocalizer[PricingResource.Plan_Description_Template];
        Input.Features = HtmlHelper.GetDefaultPlanFeaturesTemplate();
    }
}
