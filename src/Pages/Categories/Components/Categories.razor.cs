/*
 * Renders plan categories as a clickable table and opens an edit modal for the clicked row. The
 * parent passes the list in through Model, and BuildRenderTree walks it once to emit one row per
 * item. Each row's click handler captures that item's Id and hands it to ShowCategoryUpdateModal,
 * which opens the UpdateCategory component in a Blazored modal. When Model is null or empty, the
 * header row still renders and a localized "no items" message follows the table.
 */
using Blazored.Modal;
using Blazored.Modal.Services;
using Blazored.Toast.Services;
using SeldeLia.DevKit.Core.Extensions;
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
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Categories.Components;

[Authorize]
public class Categories : ComponentBase
{
    /// <summary>
    /// Can be null; both the row loop and the empty-state check guard against that. It is
    /// enumerated twice per render, once for rows and once for Any().
    /// </summary>
    [Parameter] public IEnumerable<GetPlanCategoryDto> Model { get; set; } = default!;
    
    #region Injects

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

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Whitespace-only text nodes placed between cells. They change only the spacing in the
        // produced markup, not the layout.
        const string cellSeparator = "\r\n                ";
        const string rowCellSeparator = "\r\n                    ";

        // Sequence numbers stay fixed per source position so Blazor's diff can match nodes between
        // renders. Inside the loop every row reuses the same numbers 33 to 53, which is the
        // expected pattern for repeated content.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "table-responsive text-nowrap");
        builder.OpenElement(2, "table");
        builder.AddAttribute(3, "class", "table table-hover mt-3");

        builder.OpenElement(4, "thead");
        builder.OpenElement(5, "tr");
        builder.AddAttribute(6, "class", "f-sm");
        // Empty header over the icon column so the header cells line up with the row cells.
        builder.AddMarkupContent(7, "<th scope=\"col\"></th>" + cellSeparator);

        builder.OpenElement(8, "th");
        builder.AddAttribute(9, "scope", "col");
        builder.AddContent(10, CoreLocalizer[CoreResource.Row_Number].Value);
        builder.CloseElement();
        builder.AddMarkupContent(11, cellSeparator);

        builder.OpenElement(12, "th");
        builder.AddAttribute(13, "scope", "col");
        builder.AddContent(14, PricingLocalizer[PricingResource.PlanCategory_DisplayName].Value);
        builder.CloseElement();
        builder.AddMarkupContent(15, cellSeparator);

        builder.OpenElement(16, "th");
        builder.AddAttribute(17, "scope", "col");
        builder.AddContent(18, PricingLocalizer[PricingResource.PlanCategory_SystemName].Value);
        builder.CloseElement();
        builder.AddMarkupContent(19, cellSeparator);

        builder.OpenElement(20, "th");
        builder.AddAttribute(21, "scope", "col");
        builder.AddContent(22, PricingLocalizer[PricingResource.PlanCategory_Type].Value);
        builder.CloseElement();
        builder.AddMarkupContent(23, cellSeparator);

        builder.OpenElement(24, "th");
        builder.AddAttribute(25, "scope", "col");
        builder.AddContent(26, PricingLocalizer[PricingResource.SubscriptionType].Value);
        builder.CloseElement();
        builder.AddMarkupContent(27, cellSeparator);

        builder.OpenElement(28, "th");
        builder.AddAttribute(29, "scope", "col");
        builder.AddContent(30, CoreLocalizer[CoreResource.CreateDateTime].Value);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(31, "\r\n        ");

        builder.OpenElement(32, "tbody");
        // Counter shown in the row-number column. It follows the enumeration order of Model and
        // restarts at zero on every render.
        var rowNumber = 0;
        if (Model != null)
        {
            foreach (var item in Model)
            {
                builder.OpenElement(33, "tr");
                builder.AddAttribute(34, "class", "f-sm cursor-pointer");
                // The lambda captures the loop variable. Since C# 5 each foreach iteration has its
                // own variable, so every row opens the modal for its own Id and not the last
                // one's.
                builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    ShowCategoryUpdateModal(item.Id);
                }));
                builder.AddMarkupContent(36, "<td><span><i class=\"bi bi-box-arrow-right text-primary\"></i></span></td>" + rowCellSeparator);

                // Incremented before it is rendered, so the first row shows 1 and three items show
                // 1, 2, 3.
                rowNumber++;
                builder.OpenElement(37, "td");
                builder.AddContent(38, rowNumber);
                builder.CloseElement();
                builder.AddMarkupContent(39, rowCellSeparator);

                builder.OpenElement(40, "td");
                builder.AddContent(41, item.DisplayName);
                builder.CloseElement();
                builder.AddMarkupContent(42, rowCellSeparator);

                builder.OpenElement(43, "td");
                builder.AddContent(44, item.SystemName);
                builder.CloseElement();
                builder.AddMarkupContent(45, rowCellSeparator);

                builder.OpenElement(46, "td");
                builder.AddContent(47, item.CategoryType.GetEnumDisplayName());
                builder.CloseElement();

                // The subscription type is shown only when CategoryType equals its enum's default
                // value. For example, a category of any other type gets an empty cell instead.
                if (item.CategoryType == default)
                {
                    builder.OpenElement(48, "td");
                    builder.AddContent(49, item.SubscriptionType.GetEnumDisplayName());
                    builder.CloseElement();
                }
                else
                {
                    // Placeholder cell that keeps the column count equal to the header's six
                    // columns.
                    builder.AddMarkupContent(50, "<td></td>");
                }

                builder.OpenElement(51, "td");
                builder.AddAttribute(52, "class", "f-xs");
                builder.AddContent(53, item.CreationTime.FullDateLongTime);
                builder.CloseElement();

                builder.CloseElement();
            }
        }
        // Closes tbody. The next CloseElement closes the table, so the empty-state div sits after
        // the table but inside the wrapper div.
        builder.CloseElement();

        builder.CloseElement();

        // A null Model skips the row loop and still gets the message here. Because the header was
        // already emitted, an empty list shows a header with no rows plus this text.
        if (Model == null || !Model.Any())
        {
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "text-center text-muted py-5");
            builder.AddContent(56, CoreLocalizer[CoreResource.No_Items_Found].Value);
            builder.CloseElement();
        }

        // Closes the outer table-responsive div opened at sequence 0.
        builder.CloseElement();
    }
    
    /// <summary>
    /// Virtual so a derived page can change how a row opens. The id is passed as-is, with no check
    /// for null or empty.
    /// </summary>
    protected virtual void ShowCategoryUpdateModal(string id)
    {
        var modalParameters = new ModalParameters();
        // The key comes from nameof on UpdateCategory.CategoryId, so renaming that parameter keeps
        // this key in step. A mismatched key would fail when the modal sets its parameters.
        modalParameters.Add(nameof(UpdateCategory.CategoryId), id);

        // The returned modal reference is neither awaited nor kept, so this method does not react
        // to how the modal closes.
        ModalService.Show<UpdateCategory>(PricingLocalizer[PricingResource.Update_Category], modalParameters, new ModalOptions()
        {
            Class = "blazored-modal width-xs-90 width-md-50"
        });
    }
}
