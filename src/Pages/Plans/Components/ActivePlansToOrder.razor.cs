/*
 * Loads the active plans for an optional category once, when the component initializes, and keeps
 * them in Plans for the render tree to pass on to PlansToOrder. If the service result fails, Plans
 * keeps its previous value (empty at first) and an error toast is shown instead. Only the plan
 * service and the toast service take part in this flow.
 */
using Blazored.Modal.Services;
using Blazored.Toast.Services;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Resources;
using SeldeLia.DevKit.Pricing.Services.Categories;
using SeldeLia.DevKit.Pricing.Services.Discounts;
using SeldeLia.DevKit.Pricing.Services.Plans;
using SeldeLia.DevKit.Web.Blazor.Server.CookieAuthentication;
using SeldeLia.DevKit.Web.Blazor.Server.Extensions;
using SeldeLia.DevKit.Web.Blazor.Server.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components;

[Authorize]
public partial class ActivePlansToOrder : ComponentBase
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

    #region Parameters

    /// <summary>
    /// Passed straight to GetActivePlans; which plans it selects is decided by the plan service,
    /// not here.
    /// </summary>
    [Parameter]
    public string? CategorySystemName { get; set; }

    #endregion

    #region Properties

    //INFO: Data fields
    protected IEnumerable<GetPlanDto> Plans { get; set; } = [];

    #endregion

    #region Methods

    /// <summary>
    /// Runs once per component instance, so a later change of CategorySystemName does not reload
    /// the plans.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await GetPlans();
    }

    //INFO: Class methods
    protected virtual async Task GetPlans()
    {
        var result = await PlanService.GetActivePlans(CategorySystemName);

        if (result.IsSuccess)
        {
            // No explicit StateHasChanged call is needed here, because the framework renders again
            // after OnInitializedAsync completes.
            Plans = result.Value;
        }
        else
        {
            // A failed result leaves Plans unchanged, so the child renders its current list and
            // the toast explains why.
            result.ShowErrorToast(ToastService);
        }
    }

    #endregion
}
