/*
 * Renders a plan search form and hands the chosen filters to a parent component. An EditForm is
 * bound to the SearchPlansInputDto field, and each input writes its value straight into that one
 * instance through ValueChanged, so the object always holds the current filters. The first row has
 * a link that opens CreateOrUpdatePlan in a modal, a text term, a status select and a submit
 * button. A collapsible panel holds billing cycle, a date range and sort order. Submitting runs
 * HandleSearchPlans, which resets the page number and passes the same DTO instance to
 * SearchChangedCallback.
 */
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
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components;

[Authorize]
public class SearchPlans : ComponentBase
{
    /// <summary>
    /// Sequence numbers are fixed constants that let the diff match frames between renders, so they
    /// must stay literal and unique per source position. The option loops reuse the same few
    /// numbers for every item, which is the expected pattern for loops.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditForm>(0);
        // The DTO instance itself is the model, so EditForm builds its EditContext over that
        // object; assigning a new instance to the field would make EditForm create a fresh
        // EditContext.
        builder.AddComponentParameter(1, "Model", SearchPlansInputDto);
        // OnSubmit, not OnValidSubmit, so the handler runs on every submit and no validation
        // result gates the search.
        builder.AddComponentParameter(2, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, HandleSearchPlans));
        builder.AddComponentParameter(3, "class", "row gy-2 gx-3 align-items-center");
        // The EditContext argument is not read here; the input components inside pick up the
        // EditContext that EditForm cascades, and they need it to work.
        builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder => {
            formBuilder.OpenElement(5, "div");
            formBuilder.AddAttribute(6, "class", "col-6 col-sm-3");
            formBuilder.OpenElement(7, "a");
            formBuilder.AddAttribute(8, "class", "btn d-block f-sm btn-success");
            // Show's returned reference is discarded, so this component neither waits for the
            // modal nor reacts to what it returns; the modal title reuses the link's localized
            // text.
            formBuilder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => ModalService.Show<CreateOrUpdatePlan>(PricingLocalizer[PricingResource.Create_Plan], new ModalOptions { Class = "blazored-modal width-xs-90 width-md-50" })));
            formBuilder.AddContent(10, PricingLocalizer[PricingResource.Create_Plan]);
            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(11, "\r\n\r\n    ");
            formBuilder.OpenElement(12, "div");
            formBuilder.AddAttribute(13, "class", "col-6 col-sm-3");
            formBuilder.OpenComponent<InputText>(14);
            formBuilder.AddComponentParameter(15, "placeholder", "...");
            formBuilder.AddComponentParameter(16, "class", "form-control f-sm");
            // Value, ValueChanged and ValueExpression together are what a two-way bind expands to;
            // ValueExpression tells the input which model field it edits inside the EditContext.
            formBuilder.AddComponentParameter(17, "Value", SearchPlansInputDto.Term);
            formBuilder.AddComponentParameter(18, "ValueChanged", EventCallback.Factory.Create<string>(this, value => SearchPlansInputDto.Term = value));
            formBuilder.AddComponentParameter(19, "ValueExpression", (Expression<Func<string>>)(() => SearchPlansInputDto.Term));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(20, "\r\n\r\n    ");
            formBuilder.OpenElement(21, "div");
            formBuilder.AddAttribute(22, "class", "col-6 col-sm-3");
            // The type is nullable, so the empty first option binds to null, which here stands for
            // all statuses.
            formBuilder.OpenComponent<InputSelect<PlanStatus?>>(23);
            formBuilder.AddComponentParameter(24, "class", "form-control f-sm form-select");
            formBuilder.AddComponentParameter(25, "Value", SearchPlansInputDto.Status);
            formBuilder.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<PlanStatus?>(this, value => SearchPlansInputDto.Status = value));
            formBuilder.AddComponentParameter(27, "ValueExpression", (Expression<Func<PlanStatus?>>)(() => SearchPlansInputDto.Status));
            formBuilder.AddComponentParameter(28, "ChildContent", (RenderFragment)(optionsBuilder => {
                optionsBuilder.OpenElement(29, "option");
                // A valueless AddAttribute renders the attribute with no text, so this option's
                // value is the empty string that maps to null.
                optionsBuilder.AddAttribute(30, "value");
                optionsBuilder.AddAttribute(31, "selected");
                optionsBuilder.AddContent(32, PricingLocalizer[PricingResource.PlanStatus_All]);
                optionsBuilder.CloseElement();
                // Enum.GetValues lists the members in order of their underlying values. Each
                // option's value attribute is rendered from the enum value itself, and InputSelect
                // parses it back into PlanStatus on selection.
                foreach (Enum value in Enum.GetValues(typeof(PlanStatus)))
                {
                    optionsBuilder.OpenElement(33, "option");
                    optionsBuilder.AddAttribute(34, "value", value);
                    // Only the visible label uses the display name; the value attribute stays the
                    // enum value, so labels can change without breaking the binding.
                    optionsBuilder.AddContent(35, value.GetEnumDisplayName());
                    optionsBuilder.CloseElement();
                }
            }));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(36, "\r\n\r\n    ");
            formBuilder.OpenElement(37, "div");
            formBuilder.AddAttribute(38, "class", "col-6 col-sm-3 d-flex align-items-center");
            formBuilder.OpenElement(39, "button");
            // A submit button inside the EditForm fires OnSubmit, which leads to
            // HandleSearchPlans.
            formBuilder.AddAttribute(40, "type", "submit");
            formBuilder.AddAttribute(41, "class", "btn f-sm btn-primary me-2 w-100");
            formBuilder.AddContent(42, CoreLocalizer[CoreResource.Search]);
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(43, "\r\n\r\n        ");
            // This toggle is static markup driven by Bootstrap's collapse data attributes. Its
            // href and aria-controls must match the panel id "more-filters" set below, or the
            // filters panel will no longer open.
            formBuilder.AddMarkupContent(44, "<a class=\"btn f-sm btn-outline-dark me-2\" data-bs-toggle=\"collapse\" href=\"#more-filters\" role=\"button\" aria-expanded=\"false\" aria-controls=\"more-filters\"><i class=\"bi bi-filter\"></i></a>");
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(45, "\r\n\r\n\r\n    ");
            formBuilder.OpenElement(46, "div");
            formBuilder.AddAttribute(47, "class", "collapse container mb-1 mt-2");
            formBuilder.AddAttribute(48, "id", "more-filters");
            formBuilder.OpenElement(49, "div");
            formBuilder.AddAttribute(50, "class", "row");
            formBuilder.OpenElement(51, "div");
            formBuilder.AddAttribute(52, "class", "col-6 col-sm-3");
            formBuilder.OpenElement(53, "label");
            formBuilder.AddAttribute(54, "class", "f-sm text-secondary");
            formBuilder.AddContent(55, PricingLocalizer[PricingResource.Plan_BillingCycle]);
            formBuilder.AddMarkupContent(56, ":\r\n                ");
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(57, "\r\n                ");
            // Billing cycle follows the same pattern as status: nullable type, an empty first
            // option meaning all, then one option per enum member.
            formBuilder.OpenComponent<InputSelect<BillingCycle?>>(58);
            formBuilder.AddComponentParameter(59, "class", "form-control f-sm form-select");
            formBuilder.AddComponentParameter(60, "Value", SearchPlansInputDto.BillingCycle);
            formBuilder.AddComponentParameter(61, "ValueChanged", EventCallback.Factory.Create<BillingCycle?>(this, value => SearchPlansInputDto.BillingCycle = value));
            formBuilder.AddComponentParameter(62, "ValueExpression", (Expression<Func<BillingCycle?>>)(() => SearchPlansInputDto.BillingCycle));
            formBuilder.AddComponentParameter(63, "ChildContent", (RenderFragment)(optionsBuilder => {
                optionsBuilder.OpenElement(64, "option");
                optionsBuilder.AddAttribute(65, "value");
                optionsBuilder.AddAttribute(66, "selected");
                optionsBuilder.AddContent(67, PricingLocalizer[PricingResource.BillingCycle_All]);
                optionsBuilder.CloseElement();
                foreach (Enum value in Enum.GetValues(typeof(BillingCycle)))
                {
                    optionsBuilder.OpenElement(68, "option");
                    optionsBuilder.AddAttribute(69, "value", value);
                    optionsBuilder.AddContent(70, value.GetEnumDisplayName());
                    optionsBuilder.CloseElement();
                }
            }));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(71, "\r\n\r\n            ");
            formBuilder.OpenElement(72, "div");
            formBuilder.AddAttribute(73, "class", "col-6 col-sm-3");
            formBuilder.OpenElement(74, "label");
            formBuilder.AddAttribute(75, "class", "f-sm text-secondary");
            formBuilder.AddContent(76, CoreLocalizer[CoreResource.From_Date]);
            formBuilder.AddMarkupContent(77, ":\r\n                ");
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(78, "\r\n                ");
            // The nullable DateTime lets either bound stay empty, since a cleared date binds to
            // null. How the two dates limit the search is decided by whoever handles
            // SearchChangedCallback.
            formBuilder.OpenComponent<InputDate<DateTime?>>(79);
            formBuilder.AddComponentParameter(80, "class", "form-control f-sm");
            formBuilder.AddComponentParameter(81, "Value", SearchPlansInputDto.FromDateTime);
            formBuilder.AddComponentParameter(82, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => SearchPlansInputDto.FromDateTime = value));
            formBuilder.AddComponentParameter(83, "ValueExpression", (Expression<Func<DateTime?>>)(() => SearchPlansInputDto.FromDateTime));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(84, "\r\n\r\n            ");
            formBuilder.OpenElement(85, "div");
            formBuilder.AddAttribute(86, "class", "col-6 col-sm-3");
            formBuilder.OpenElement(87, "label");
            formBuilder.AddAttribute(88, "class", "f-sm text-secondary");
            formBuilder.AddContent(89, CoreLocalizer[CoreResource.To_Date]);
            formBuilder.AddMarkupContent(90, ":\r\n                ");
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(91, "\r\n                ");
            formBuilder.OpenComponent<InputDate<DateTime?>>(92);
            formBuilder.AddComponentParameter(93, "class", "form-control f-sm");
            formBuilder.AddComponentParameter(94, "Value", SearchPlansInputDto.ToDateTime);
            formBuilder.AddComponentParameter(95, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => SearchPlansInputDto.ToDateTime = value));
            formBuilder.AddComponentParameter(96, "ValueExpression", (Expression<Func<DateTime?>>)(() => SearchPlansInputDto.ToDateTime));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(97, "\r\n\r\n            ");
            formBuilder.OpenElement(98, "div");
            formBuilder.AddAttribute(99, "class", "col-6 col-sm-3");
            formBuilder.OpenElement(100, "label");
            formBuilder.AddAttribute(101, "class", "f-sm text-secondary");
            formBuilder.AddContent(102, CoreLocalizer[CoreResource.SortOrder]);
            formBuilder.AddMarkupContent(103, ":\r\n                ");
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(104, "\r\n                ");
            // SortOrder is not nullable, so there is no empty option and the select always holds
            // one member, starting from whatever value the DTO is initialised with.
            formBuilder.OpenComponent<InputSelect<SortOrder>>(105);
            formBuilder.AddComponentParameter(106, "class", "form-control f-sm form-select");
            formBuilder.AddComponentParameter(107, "Value", SearchPlansInputDto.SortOrder);
            formBuilder.AddComponentParameter(108, "ValueChanged", EventCallback.Factory.Create<SortOrder>(this, value => SearchPlansInputDto.SortOrder = value));
            formBuilder.AddComponentParameter(109, "ValueExpression", (Expression<Func<SortOrder>>)(() => SearchPlansInputDto.SortOrder));
            formBuilder.AddComponentParameter(110, "ChildContent", (RenderFragment)(optionsBuilder => {
                foreach (Enum value in Enum.GetValues(typeof(SortOrder)))
                {
                    optionsBuilder.OpenElement(111, "option");
                    optionsBuilder.AddAttribute(112, "value", value);
                    optionsBuilder.AddContent(113, value.GetEnumDisplayName());
                    optionsBuilder.CloseElement();
                }
            }));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
        }
        ));
        builder.CloseComponent();
    }

    /// <summary>
    /// The parent receives the form's own DTO instance, not a copy. Later edits in the form
    /// therefore change the object the parent holds, even before the next submit.
    /// </summary>
    [Parameter]
    public EventCallback<SearchPlansInputDto> SearchChangedCallback { get; set; }

    /// <summary>
    /// PageNumber is reset before notifying, so a new search starts at the first page. For example,
    /// a user viewing page 3 who changes the status gets page 1 of the new results. The method is
    /// protected virtual, so a derived component can replace this step.
    /// </summary>
    protected virtual async Task HandleSearchPlans()
    {
        SearchPlansInputDto.PageNumber = 1;
        await SearchChangedCallback.InvokeAsync(SearchPlansInputDto);
    }

    /// <summary>
    /// Injected properties are set by the container after construction and before the first render,
    /// so none of them can be used in a constructor.
    /// </summary>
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

    /// <summary>
    /// ModalService is used by the create link above to show CreateOrUpdatePlan.
    /// </summary>
    [Inject]
    private IModalService ModalService { get; set; }

    [Inject]
    private IToastService ToastService { get; set; }

    [Inject]
    private ICookieAuthenticationService CookieAuthenticationService { get; set; }

    /// <summary>
    /// The field has the same name as its type. Inside the binding lambdas,
    /// SearchPlansInputDto.Term and the like resolve to this instance. It is created once per
    /// component instance and keeps the filters across re-renders.
    /// </summary>
    protected SearchPlansInputDto SearchPlansInputDto = new SearchPlansInputDto();
}
