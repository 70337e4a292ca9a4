using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Blazored.Modal;
using Blazored.Modal.Services;
using Blazored.Toast.Services;
using SeldeLia.DevKit.Contracts.Domain;
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Core.Helpers;
using SeldeLia.DevKit.Pricing.Domain.Plans;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Resources;
using SeldeLia.DevKit.Pricing.Services.Categories;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Pricing.Services.Discounts;
using SeldeLia.DevKit.Pricing.Services.Plans;
using SeldeLia.DevKit.Web.Blazor.Server.CookieAuthentication;
using SeldeLia.DevKit.Web.Blazor.Server.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components;

/// <summary>
/// Rendering requires an authenticated user. Under AuthorizeRouteView this attribute takes effect
/// only when the component is routed to directly.
/// </summary>
[Authorize]
public class SearchPlans : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(0);
        // The form model is the shared search object, so the inputs write into it as the user
        // types or selects, before any submit.
        __builder.AddComponentParameter(1, "Model", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Object>(SearchPlansInputDto));
        // OnSubmit rather than OnValidSubmit, so a submit always reaches the handler, even if the
        // edit context has validation messages.
        __builder.AddComponentParameter(2, "OnSubmit", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Forms.EditContext>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.EditContext>(this, HandleSearchPlans)));
        __builder.AddComponentParameter(3, "class", "row gy-2 gx-3 align-items-center");
        __builder.AddAttribute(4, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder2) => {
            __builder2.OpenElement(5, "div");
            __builder2.AddAttribute(6, "class", "col-6 col-sm-3");
            __builder2.OpenElement(7, "a");
            __builder2.AddAttribute(8, "class", "btn d-block f-sm btn-success");
            __builder2.AddAttribute(9, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this,
                () => ModalService.Show<CreateOrUpdatePlan>(PricingLocalizer[PricingResource.Create_Plan], new ModalOptions { Class = "blazored-modal width-xs-90 width-md-50" })));
            __builder2.AddContent(10, PricingLocalizer[PricingResource.Create_Plan]);
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(11, "\r\n\r\n    ");
            __builder2.OpenElement(12, "div");
            __builder2.AddAttribute(13, "class", "col-6 col-sm-3");
            __builder2.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputText>(14);
            __builder2.AddComponentParameter(15, "placeholder", "...");
            __builder2.AddComponentParameter(16, "class", "form-control f-sm");
            // Term is bound to the field's change event, so text typed but not yet committed by
            // leaving the field or submitting is not in the object.
            __builder2.AddComponentParameter(17, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(SearchPlansInputDto.Term));
            __builder2.AddComponentParameter(18, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => SearchPlansInputDto.Term = __value, SearchPlansInputDto.Term))));
            __builder2.AddComponentParameter(19, "ValueExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => SearchPlansInputDto.Term));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(20, "\r\n\r\n    ");
            __builder2.OpenElement(21, "div");
            __builder2.AddAttribute(22, "class", "col-6 col-sm-3");
            __builder2.OpenComponent<InputSelect<PlanStatus?>>(23);
            __builder2.AddComponentParameter(24, "class", "form-control f-sm form-select");
            __builder2.AddComponentParameter(25, "Value", SearchPlansInputDto.Status);
            __builder2.AddComponentParameter(26, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<PlanStatus?>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => SearchPlansInputDto.Status = __value, SearchPlansInputDto.Status)));
            __builder2.AddComponentParameter(27, "ValueExpression", (Expression<Func<PlanStatus?>>)(() => SearchPlansInputDto.Status));
            __builder2.AddComponentParameter(28, "ChildContent", (RenderFragment)((__builder3) => {
                __builder3.OpenElement(29, "option");
                // An option with an empty value parses to null for the nullable status, so "All"
                // leaves the status filter unset.
                __builder3.AddAttribute(30, "value");
                __builder3.AddAttribute(31, "selected");
                __builder3.AddContent(32, PricingLocalizer[PricingResource.PlanStatus_All]);
                __builder3.CloseElement();
                // Enum.GetValues lists members sorted by underlying value, so the dropdown order
                // follows the numeric values, not the declaration order.
                foreach (Enum value in Enum.GetValues(typeof(PlanStatus)))
                {
                    __builder3.OpenElement(33, "option");
                    // The enum is written as its member name, which InputSelect parses back into
                    // PlanStatus when the selection changes.
                    __builder3.AddAttribute(34, "value", value);
                    // The visible text comes from the member's display name, while the submitted
                    // value stays the member name.
                    __builder3.AddContent(35, value.GetEnumDisplayName());
                    __builder3.CloseElement();
                }
            }));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(36, "\r\n\r\n    ");
            __builder2.OpenElement(37, "div");
            __builder2.AddAttribute(38, "class", "col-6 col-sm-3 d-flex align-items-center");
            __builder2.OpenElement(39, "button");
            // A real submit button, so pressing Enter in the term box also runs the search.
            __builder2.AddAttribute(40, "type", "submit");
            __builder2.AddAttribute(41, "class", "btn f-sm btn-primary me-2 w-100");
            __builder2.AddContent(42, CoreLocalizer[CoreResource.Search]);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(43, "\r\n\r\n        ");
            // Bootstrap toggles the extra filters purely through these data attributes; the href
            // and aria-controls must name the same id as the panel below.
            __builder2.AddMarkupContent(44, "<a class=\"btn f-sm btn-outline-dark me-2\" data-bs-toggle=\"collapse\" href=\"#more-filters\" role=\"button\" aria-expanded=\"false\" aria-controls=\"more-filters\"><i class=\"bi bi-filter\"></i></a>");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(45, "\r\n\r\n\r\n    ");
            __builder2.OpenElement(46, "div");
            // Values set in the collapsed panel stay on the search object while it is hidden and
            // still apply on the next submit.
            __builder2.AddAttribute(47, "class", "collapse container mb-1 mt-2");
            // This id is the target of the filter toggle button above. Renaming it on one side
            // only leaves the button doing nothing.
            __builder2.AddAttribute(48, "id", "more-filters");
            __builder2.OpenElement(49, "div");
            __builder2.AddAttribute(50, "class", "row");
            __builder2.OpenElement(51, "div");
            __builder2.AddAttribute(52, "class", "col-6 col-sm-3");
            __builder2.OpenElement(53, "label");
            __builder2.AddAttribute(54, "class", "f-sm text-secondary");
            __builder2.AddContent(55, PricingLocalizer[PricingResource.Plan_BillingCycle]);
            __builder2.AddMarkupContent(56, ":\r\n                ");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(57, "\r\n                ");
            __builder2.OpenComponent<InputSelect<BillingCycle?>>(58);
            __builder2.AddComponentParameter(59, "class", "form-control f-sm form-select");
            __builder2.AddComponentParameter(60, "Value", SearchPlansInputDto.BillingCycle);
            __builder2.AddComponentParameter(61, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<BillingCycle?>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => SearchPlansInputDto.BillingCycle = __value, SearchPlansInputDto.BillingCycle)));
            __builder2.AddComponentParameter(62, "ValueExpression", (Expression<Func<BillingCycle?>>)(() => SearchPlansInputDto.BillingCycle));
            __builder2.AddComponentParameter(63, "ChildContent", (RenderFragment)((__builder3) => {
                __builder3.OpenElement(64, "option");
                // Same empty option as the status filter: choosing it sets BillingCycle to null,
                // so no cycle is filtered.
                __builder3.AddAttribute(65, "value");
                __builder3.AddAttribute(66, "selected");
                __builder3.AddContent(67, PricingLocalizer[PricingResource.BillingCycle_All]);
                __builder3.CloseElement();
                // Options are listed by underlying value, as for status.
                foreach (Enum value in Enum.GetValues(typeof(BillingCycle)))
                {
                    __builder3.OpenElement(68, "option");
                    __builder3.AddAttribute(69, "value", value);
                    __builder3.AddContent(70, value.GetEnumDisplayName());
                    __builder3.CloseElement();
                }
            }));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(71, "\r\n\r\n            ");
            __builder2.OpenElement(72, "div");
            __builder2.AddAttribute(73, "class", "col-6 col-sm-3");
            __builder2.OpenElement(74, "label");
            __builder2.AddAttribute(75, "class", "f-sm text-secondary");
            __builder2.AddContent(76, CoreLocalizer[CoreResource.From_Date]);
            __builder2.AddMarkupContent(77, ":\r\n                ");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(78, "\r\n                ");
            // Both date inputs are nullable. Clearing a field sets its bound to null, so that end
            // of the range is open.
            __builder2.OpenComponent<InputDate<DateTime?>>(79);
            __builder2.AddComponentParameter(80, "class", "form-control f-sm");
            __builder2.AddComponentParameter(81, "Value", SearchPlansInputDto.FromDateTime);
            __builder2.AddComponentParameter(82, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Nullable<global::System.DateTime>>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => SearchPlansInputDto.FromDateTime = __value, SearchPlansInputDto.FromDateTime)));
            __builder2.AddComponentParameter(83, "ValueExpression", (Expression<Func<DateTime?>>)(() => SearchPlansInputDto.FromDateTime));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(84, "\r\n\r\n            ");
            __builder2.OpenElement(85, "div");
            __builder2.AddAttribute(86, "class", "col-6 col-sm-3");
            __builder2.OpenElement(87, "label");
            __builder2.AddAttribute(88, "class", "f-sm text-secondary");
            __builder2.AddContent(89, CoreLocalizer[CoreResource.To_Date]);
            __builder2.AddMarkupContent(90, ":\r\n                ");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(91, "\r\n                ");
            __builder2.OpenComponent<InputDate<DateTime?>>(92);
            __builder2.AddComponentParameter(93, "class", "form-control f-sm");
            __builder2.AddComponentParameter(94, "Value", SearchPlansInputDto.ToDateTime);
            __builder2.AddComponentParameter(95, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Nullable<global::System.DateTime>>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => SearchPlansInputDto.ToDateTime = __value, SearchPlansInputDto.ToDateTime)));
            __builder2.AddComponentParameter(96, "ValueExpression", (Expression<Func<DateTime?>>)(() => SearchPlansInputDto.ToDateTime));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(97, "\r\n\r\n            ");
            __builder2.OpenElement(98, "div");
            __builder2.AddAttribute(99, "class", "col-6 col-sm-3");
            __builder2.OpenElement(100, "label");
            __builder2.AddAttribute(101, "class", "f-sm text-secondary");
            __builder2.AddContent(102, CoreLocalizer[CoreResource.SortOrder]);
            __builder2.AddMarkupContent(103, ":\r\n                ");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(104, "\r\n                ");
            // SortOrder is not nullable, so there is no "All" option. The selection always holds
            // one real member, starting with whatever value the search object already has.
            __builder2.OpenComponent<InputSelect<SortOrder>>(105);
            __builder2.AddComponentParameter(106, "class", "form-control f-sm form-select");
            __builder2.AddComponentParameter(107, "Value", SearchPlansInputDto.SortOrder);
            __builder2.AddComponentParameter(108, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::SeldeLia.DevKit.Core.Helpers.SortOrder>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => SearchPlansInputDto.SortOrder = __value, SearchPlansInputDto.SortOrder)));
            __builder2.AddComponentParameter(109, "ValueExpression", (Expression<Func<SortOrder>>)(() => SearchPlansInputDto.SortOrder));
            __builder2.AddComponentParameter(110, "ChildContent", (RenderFragment)((__builder3) => {
                // Every member becomes an option. A default that is not a defined member would
                // match none of them.
                foreach (Enum value in Enum.GetValues(typeof(SortOrder)))
                {
                    __builder3.OpenElement(111, "option");
                    __builder3.AddAttribute(112, "value", value);
                    __builder3.AddContent(113, value.GetEnumDisplayName());
                    __builder3.CloseElement();
                }
            }));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();
    }

    /// <summary>
    /// If the parent binds nothing, invoking the default callback completes without effect, and the
    /// search only updates the local object.
    /// </summary>
    [Parameter]
    public EventCallback<SearchPlansInputDto> SearchChangedCallback { get; set; }

    /// <summary>
    /// Virtual so a derived search bar can change what a submit does. This handler is the only
    /// place the page number is reset.
    /// </summary>
    protected virtual async Task HandleSearchPlans()
    {
        // Paging goes back to the first page before the parent hears of the change, so a new
        // filter is never applied with the page number from the previous result set. This must
        // stay ahead of the callback, which receives the same object.
        SearchPlansInputDto.PageNumber = 1;
        await SearchChangedCallback.InvokeAsync(SearchPlansInputDto);
    }

    [Inject]
    private MessageService MessageService { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private IStringLocalizer<CoreResource> CoreLocalizer { get; set; }

    [Inject]
    private IStringLocalizer<PricingResource> PricingLocalizer { get; set; }

    [Inject]
    private IPlanCategoryService PlanCategoryService { get; set; }

    [Inject]
    private IPlanService PlanService { get; set; }

    [Inject]
    private IDiscountService DiscountService { get; set; }

    [Inject]
    private IModalService ModalService { get; set; }

    [Inject]
    private IToastService ToastService { get; set; }

    [Inject]
    private ICookieAuthenticationService CookieAuthenticationService { get; set; }

    /// <summary>
    /// One instance lives for the life of the component. Every input binds straight into it, and
    /// this same reference, not a copy, is handed to the parent on each submit.
    /// </summary>
    protected SearchPlansInputDto SearchPlansInputDto = new SearchPlansInputDto();
}
