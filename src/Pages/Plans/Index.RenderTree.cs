/*
 * Builds the plans search page: title and heading, an optional discount banner, the SearchPlans
 * form, and then either a loading indicator or the result list with pagination. Sequence numbers
 * are constant per call site, which lets the renderer tell the IsLoading branches apart when it
 * diffs.
 */
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Resources;
using SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components;
using SeldeLia.DevKit.Web.Blazor.Server.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Net;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans;

public partial class Index
{
    //INFO: Render tree

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, PricingLocalizer[PricingResource.Plans].Value)));
        builder.CloseComponent();

        builder.AddMarkupContent(3, "\r\n\r\n");

        builder.OpenElement(4, "h1");
        builder.AddAttribute(5, "class", "page-title");
        builder.AddContent(6, PricingLocalizer[PricingResource.Plans].Value);
        builder.CloseElement();

        // The banner appears only after GetDiscountName has found a name for the route's discount
        // id.
        if (!DiscountName.IsNullOrEmptyOrWhiteSpace())
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "alert alert-primary");
            // The whole string is emitted as raw markup, so only the discount name is HTML-encoded
            // before it fills the {0} slot of the localized format.
            builder.AddContent(9, new MarkupString(string.Format(PricingLocalizer[PricingResource.Plans_With_Discount].Value, WebUtility.HtmlEncode(DiscountName))));
            builder.CloseElement();
        }

        builder.OpenComponent<SearchPlans>(10);
        // Both callbacks use this page as receiver, so the page renders again after each handler
        // finishes.
        builder.AddComponentParameter(11, "SearchChangedCallback", EventCallback.Factory.Create<SearchPlansInputDto>(this, OnSearchChanged));
        builder.CloseComponent();

        // IsLoading starts true and is cleared by GetPlans, so the first render shows the loading
        // component until the first search returns.
        if (IsLoading)
        {
            builder.OpenComponent<ComponentLoading>(12);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "fade-in-animation");

            builder.OpenComponent<Components.Plans>(15);
            // Items comes from the last successful search; before the first search the output is
            // an empty instance.
            builder.AddComponentParameter(16, "Model", SearchPlansOutputDto.Items);
            builder.CloseComponent();

            builder.AddMarkupContent(17, "\r\n        ");

            builder.OpenComponent<Pagination>(18);
            // Page size and current page come from the input DTO and the total from the last
            // output, so the page count follows the last successful search.
            builder.AddComponentParameter(19, "RecordsPerPage", SearchPlansInputDto.RecordsPerPage);
            builder.AddComponentParameter(20, "TotalRecords", SearchPlansOutputDto.TotalRecords);
            builder.AddComponentParameter(21, "CurrentPage", SearchPlansInputDto.PageNumber);
            builder.AddComponentParameter(22, "PageChangedCallback", EventCallback.Factory.Create<int>(this, OnPageChanged));
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
