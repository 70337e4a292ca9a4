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

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans;

/// <summary>
/// Both attributes apply. The user must be authenticated and must also satisfy the "Demo" policy.
/// ASP.NET Core throws at authorization time if no policy with that name is registered.
/// </summary>
[Authorize]
[Authorize("Demo")]
[Route("/pricing/demo")]
public class Demo : ComponentBase
{   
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
    
    protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Web.PageTitle>(0);
        __builder.AddAttribute(1, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            // The browser tab uses the Plans text, while the visible heading uses Pricing_Demo, so
            // the two can differ. If a key has no localized value, the localizer returns the key
            // name, so nothing here is ever null.
            __builder2.AddContent(2, (string)(PricingLocalizer[PricingResource.Plans]));
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(3, "\r\n\r\n");
        __builder.OpenElement(4, "h1");
        __builder.AddAttribute(5, "class", "page-title");
        __builder.AddContent(6, (string)(PricingLocalizer[PricingResource.Pricing_Demo]));
        __builder.CloseElement();
        __builder.AddMarkupContent(7, "\r\n\r\n");
        // No parameters are passed. The list does not receive this page's injected services or any
        // state from it.
        __builder.OpenComponent<SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components.ActivePlansToOrder>(8);
        __builder.CloseComponent();
    }
}
