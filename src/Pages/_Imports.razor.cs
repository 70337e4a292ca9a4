/*
 * Declares a component class in the Pages namespace that carries [Authorize] and the same set of
 * using directives and injected services that the pages and layout in this module repeat. It
 * overrides no rendering method, so as a component it produces no output of its own.
 */
using System.Net.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using SeldeLia.DevKit.Web.Blazor.Server.Services;
using SeldeLia.DevKit.Application.Extensions;
using Microsoft.AspNetCore.Authorization;
using Blazored.Toast.Services;
using Blazored.Modal.Services;
using Microsoft.Extensions.Localization;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Web.Blazor.Server.CookieAuthentication;
using SeldeLia.DevKit.Pricing.Services.Categories;
using SeldeLia.DevKit.Pricing.Services.Plans;
using SeldeLia.DevKit.Pricing.Resources;
using SeldeLia.DevKit.Pricing.Services.Discounts;

namespace SeldeLia.DevKit.Pricing.UI.Pages;

/// <summary>
/// No Route attribute is present, so this class cannot be reached as a page on its own.
/// </summary>
[Authorize]
public class _Imports : ComponentBase
{   
    /// <summary>
    /// Each injected property is resolved from the dependency injection container when an instance
    /// is created; if any one of these services is not registered, creating the component fails.
    /// </summary>
    [Inject]
    private MessageService MessageService { get; set; } = default!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Inject]
    private IStringLocalizer<CoreResource> CoreLocalizer { get; set; } = default!;

    [Inject]
    private IStringLocalizer<PricingResource> PricingLocalizer { get; set; } = default!;

    [Inject]
    private IPlanCategoryService PlanCategoryService { get; set; } = default!;

    [Inject]
    private IPlanService PlanService { get; set; } = default!;

    [Inject]
    private IDiscountService DiscountService { get; set; } = default!;

    [Inject]
    private IModalService ModalService { get; set; } = default!;

    [Inject]
    private IToastService ToastService { get; set; } = default!;

    [Inject]
    private ICookieAuthenticationService CookieAuthenticationService { get; set; } = default!;
}
