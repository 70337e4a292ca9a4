/*
 * Renders the upgrade page with the same header and content structure as the order page, but it
 * shows the upgrade description and feeds PlansToOrder directly from this page's Plans. Using
 * PlansToOrder here instead of ActivePlansToOrder lets the code-behind filter the active plans by
 * level before they are shown.
 */
using SeldeLia.DevKit.Pricing.Resources;
using SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans;

public partial class Upgrade
{
    //INFO: Render tree

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, PricingLocalizer[PricingResource.Plans].Value)));
        builder.CloseComponent();

        builder.AddMarkupContent(3, "\r\n\r\n");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "cb-order-page-header");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "container");
        builder.OpenElement(8, "p");
        builder.AddAttribute(9, "class", "cb-order-page-subtitle");
        builder.AddContent(10, PricingLocalizer[PricingResource.Upgrade_Plan_Description].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(11, "\r\n\r\n");

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "cb-order-page-content");
        // Plans is already filtered to levels above the current plan, and stays empty if the plan
        // list could not be loaded.
        builder.OpenComponent<PlansToOrder>(14);
        builder.AddComponentParameter(15, "Plans", Plans);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
