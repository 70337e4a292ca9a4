/*
 * Declares the route, layout and access rules for the plan ordering page, whose markup is built in
 * the render tree part. The class holds no logic of its own. Its only state is the optional
 * CategorySystemName route segment, which is forwarded to ActivePlansToOrder. AllowAnonymous
 * placed next to Authorize lets users who have not signed in reach the page.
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
using SeldeLia.DevKit.Web.Blazor.Server.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans;

[Authorize]
[AllowAnonymous]
[Layout(typeof(PricingLayout))]
[Route("/plans/order/{CategorySystemName?}")]
public partial class Order : ComponentBase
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

    #region URL parameters

    /// <summary>
    /// Optional segment: /plans/order and /plans/order/{name} both match this page, and the value
    /// is handed to ActivePlansToOrder as it stands.
    /// </summary>
    [Parameter]
    public string? CategorySystemName { get; set; }

    #endregion
}
