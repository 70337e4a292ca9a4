/*
 * Serves the page at /pricing/demo to users who are signed in and also meet the "Demo" policy. It
 * shows a localized browser title, a localized heading and then the ActivePlansToOrder component.
 * The render tree is built by hand here, with literal sequence numbers in place of Razor markup.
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
using SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans;

/// <summary>
/// Both attributes apply together, so a user must be authenticated and must also satisfy the policy
/// named "Demo" before the route renders.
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
    
    /// <summary>
    /// Sequence numbers 0–8 are fixed per position so the renderer can diff this tree against the
    /// previous one. A new element needs a number of its own rather than a renumbering of the
    /// existing ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        // The title text goes in as a ChildContent fragment because PageTitle takes its text from
        // its child content.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => {
            titleBuilder.AddContent(2, (string)(PricingLocalizer[PricingResource.Plans]));
        }
        ));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n\r\n");
        builder.OpenElement(4, "h1");
        builder.AddAttribute(5, "class", "page-title");
        builder.AddContent(6, (string)(PricingLocalizer[PricingResource.Pricing_Demo]));
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n\r\n");
        // ActivePlansToOrder gets no parameters here, so the plans it shows come from its own
        // logic.
        builder.OpenComponent<ActivePlansToOrder>(8);
        builder.CloseComponent();
    }
}
