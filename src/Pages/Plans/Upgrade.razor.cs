/*
 * Offers the plans a user can upgrade to from the plan given in the route. On initialization it
 * first reads that plan's level. It then loads the active plans of the route's category, keeps
 * only those with a strictly higher level, and hands the result to PlansToOrder through the render
 * tree. The two calls must stay in this order because the filter reads MinimumPlanLevel.
 */
using Blazored.Modal.Services;
using Blazored.Toast.Services;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Resources;
using SeldeLia.DevKit.Pricing.Services.Categories;
using SeldeLia.DevKit.Pricing.Services.Discounts;
using SeldeLia.DevKit.Pricing.Services.Plans;
using SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components;
using SeldeLia.DevKit.Pricing.UI.Pages.Shared;
using SeldeLia.DevKit.Web.Blazor.Server.CookieAuthentication;
using SeldeLia.DevKit.Web.Blazor.Server.Extensions;
using SeldeLia.DevKit.Web.Blazor.Server.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans;

[Authorize]
[AllowAnonymous]
[Layout(typeof(PricingLayout))]
[Route("/plans/upgrade/{CategorySystemName}/{PlanId}")]
public partial class Upgrade : ComponentBase
{
    #region Dependency injection

    [Inject] private MessageService MessageService { get; set; } = default!;
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    [Inject] private IStringLocalizer<CoreResource> CoreLocalizer { get; set; } = default!;
    [Inject] private IStringLocalizer<PricingResource> PricingLocalizer { get; set; } = default!;
    [Inject] private IPlanCategoryService PlanCategoryService { get; set; } = default!;
    [Inject] private IPlanService PlanService { get; set; } = default!;
    [Inject] private IDiscountService DiscountService { get; set; } = default!;
    [Inject] private IModalService ModalService { get; set; } = default!;
    [Inject] private IToastService ToastService { get; set; } = default!;
    [Inject] private ICookieAuthenticationService CookieAuthenticationService { get; set; } = default!;

    #endregion

    #region Route parameters

    [Parameter]
    public string CategorySystemName { get; set; } = default!;

    /// <summary>
    /// Both segments are required by the route template, so the page only matches when a category
    /// and a plan id are both present.
    /// </summary>
    [Parameter]
    public string PlanId { get; set; } = default!;

    #endregion

    #region Properties

    //INFO: Data fields

    protected IEnumerable<GetPlanDto> Plans { get; set; } = [];

    //INFO: Control fields

    protected int MinimumPlanLevel { get; set; }

    #endregion

    #region Methods

    //INFO: Base override methods

    protected override async Task OnInitializedAsync()
    {
        // Loaded only on initialization, so a later parameter change that reuses this instance
        // keeps the old level and list.
        await GetPlan();

        await GetPlans();
    }

    //INFO: Class methods

    protected virtual async Task GetPlan()
    {
        var result = await PlanService.GetPlan(PlanId);

        if (result.IsSuccess)
        {
            // Plans at this level or below are dropped later; e.g. with a current level of 2 and
            // active levels 1, 2, 3 and 4, only 3 and 4 remain.
            MinimumPlanLevel = result.Value.Level;
        }
        else
        {
            // On failure MinimumPlanLevel keeps its default of 0, so GetPlans still runs and drops
            // only plans at level 0 or below.
            result.ShowErrorToast(ToastService);
        }
    }

    protected virtual async Task GetPlans()
    {
        var result = await PlanService.GetActivePlans(CategorySystemName);

        if (result.IsSuccess)
        {
            // Where is lazy, so the filter runs each time Plans is enumerated and reads
            // MinimumPlanLevel at that moment, not at assignment.
            Plans = result.Value.Where(plan => plan.Level > MinimumPlanLevel);
        }
        else
        {
            result.ShowErrorToast(ToastService);
        }
    }

    #endregion
}
