/*
 * Lays out the plan ordering page: the page title, a header strip with the localized plan-choice
 * description, and a content area that holds ActivePlansToOrder. The route's CategorySystemName is
 * passed down unchanged, so the plans are loaded inside that child component.
 */
using SeldeLia.DevKit.Pricing.Resources;
using SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans;

public partial class Order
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
        builder.AddContent(10, PricingLocalizer[PricingResource.Choose_Your_Plan_Description].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(11, "\r\n\r\n");

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "cb-order-page-content");
        // ActivePlansToOrder loads only in OnInitializedAsync, so a new category value arriving
        // later does not refresh its list.
        builder.OpenComponent<ActivePlansToOrder>(14);
        builder.AddComponentParameter(15, "CategorySystemName", CategorySystemName);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
