/*
 * Shows a create-or-edit form for a single discount inside a Blazored modal and submits it through
 * the discount service. OnInitializedAsync sets update mode from DiscountId. In update mode it
 * loads the stored discount into Discount and copies its editable fields into Input, then derives
 * the unit label shown next to the value fields. BuildRenderTree builds, without Razor markup, an
 * EditForm bound to Input. A valid submit runs HandleCreateOrUpdateDiscount, which calls create or
 * update and then passes the result through ShowToast, PublishMessage and CloseModal in that
 * order. IsUpdate, Input, Discount and DiscountUnit are the state shared between loading,
 * rendering and submitting.
 */
using System.Linq.Expressions;
using Blazored.Modal;
using Blazored.Modal.Services;
using Blazored.Toast.Services;
using SeldeLia.DevKit.Contracts.Services;
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Pricing.Domain.Discounts;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Resources;
using SeldeLia.DevKit.Pricing.Services.Discounts;
using SeldeLia.DevKit.Pricing.UI.Helpers;
using SeldeLia.DevKit.Web.Blazor.Server.CookieAuthentication;
using SeldeLia.DevKit.Web.Blazor.Server.Extensions;
using SeldeLia.DevKit.Web.Blazor.Server.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using SeldeLia.DevKit.Application.Srvices;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Discounts.Components;

[Authorize]
public class CreateOrUpdateDiscount : ComponentBase
{
    #region Parameters

    /// <summary>
    /// A blank, empty or whitespace value selects create mode and any other value selects update
    /// mode; the same value is the key sent to UpdateDiscount and used in the changes-history link.
    /// </summary>
    [Parameter] 
    public string DiscountId { get; set; } = default!;

    #endregion

    /// <summary>
    /// Supplied by the enclosing Blazored modal and handed to CloseModal after each submit, so this
    /// component expects to be shown as modal content.
    /// </summary>
    [CascadingParameter] protected BlazoredModalInstance ModalInstance { get; set; } = default!;

    #region LifeCycle

    protected override async Task OnInitializedAsync()
    {
        // IsUpdate is assigned only here, so changing DiscountId after the first initialization
        // does not switch the form between create and edit.
        IsUpdate = !DiscountId.IsNullOrEmptyOrWhiteSpace();
        
        if (IsUpdate)
        {
            // If loading fails, GetDiscount only shows an error toast, so the form still renders
            // in update mode with default Input values and an empty overview.
            await GetDiscount();
        }
        
        // Runs after GetDiscount so the unit matches the loaded discount's Type rather than the
        // default Type of a new CreateDiscountDto.
        GetDiscountUnit();
    }

    #endregion

    protected bool IsUpdate;
    protected string DiscountUnit = "";
    /// <summary>
    /// Filled only in update mode; the overview card reads its Id, State, OrdersCount, PlansCount
    /// and CreationTime.
    /// </summary>
    protected GetDiscountDto Discount = new GetDiscountDto();
    /// <summary>
    /// The EditForm model and the target of every input's setter; GetDiscount replaces the
    /// instance, so the form binds to whichever object is current when it renders.
    /// </summary>
    protected CreateDiscountDto Input = new CreateDiscountDto();

    protected virtual void GetDiscountUnit()
    {
        // Depends on both the discount Type and the configured payment currency; the Type select
        // handler calls this again so the labels follow the chosen type.
        DiscountUnit = HtmlHelper.GetDiscountUnit(Input.Type, SettingAccessorService.Settings.Payment.Currency);
    }

    protected virtual async Task GetDiscount()
    {
        var result = await DiscountService.GetDiscount(DiscountId);

        if (!result.IsSuccess)
        {
            result.ShowErrorToast(ToastService);
            return;
        }

        // The null-forgiving operator relies on a successful result always carrying a value.
        Discount = result.Value!;
        
        // Only the editable fields are copied, and each stored date contributes just its DateTime
        // part because the date inputs edit plain DateTime values. A field added to the form must
        // be mapped here and in the update DTO below.
        Input = new CreateDiscountDto
        {
            Name = Discount.Name,
            Type = Discount.Type,
            Status = Discount.Status,
            FirstCycleValue = Discount.FirstCycleValue,
            SubsequentCycleValue = Discount.SubsequentCycleValue,
            StartDateTime = Discount.StartDateTime.DateTime,
            EndDateTime = Discount.EndDateTime.DateTime
        };
    }

    /// <summary>
    /// Reached only through EditForm.OnValidSubmit, so the data-annotation checks on Input have
    /// already passed when this runs.
    /// </summary>
    protected virtual async Task HandleCreateOrUpdateDiscount()
    {
        if (!IsUpdate)
        {
             (await DiscountService.CreateDiscount(Input))
                .ShowToast(ToastService)
                .PublishMessage(MessageService, Constants.DISCOUNT_CREATED)
                .CloseModal(ModalInstance);
        }
        else
        {
            // The update call takes its own DTO, so Input is copied field by field and the
            // discount key travels separately as DiscountId.
            var input = new UpdateDiscountDto
            {
                Name = Input.Name,
                Type = Input.Type,
                Status = Input.Status,
                FirstCycleValue = Input.FirstCycleValue,
                SubsequentCycleValue = Input.SubsequentCycleValue,
                StartDateTime = Input.StartDateTime,
                EndDateTime = Input.EndDateTime
            };
            
            (await DiscountService.UpdateDiscount(DiscountId, input))
                .ShowToast(ToastService)
                .PublishMessage(MessageService, Constants.DISCOUNT_UPDATED)
                .CloseModal(ModalInstance);
        }
    }

    #region Rendering

    /// <summary>
    /// Sequence numbers are fixed literals, not counters, because Blazor's diffing matches frames
    /// by sequence between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "discount-editor-container");
        builder.OpenComponent<EditForm>(2);
        builder.AddComponentParameter(3, nameof(EditForm.Model), Input);
        builder.AddComponentParameter(4, nameof(EditForm.OnValidSubmit), EventCallback.Factory.Create<EditContext>(this, HandleCreateOrUpdateDiscount));
        // The lambda ignores the EditContext it receives and returns BuildFormContent as the
        // form's child fragment.
        builder.AddComponentParameter(5, nameof(EditForm.ChildContent), (RenderFragment<EditContext>)(context => BuildFormContent));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildFormContent(RenderTreeBuilder builder)
    {
        // Rendered first so the data annotations on CreateDiscountDto feed the ValidationMessage
        // components produced by BuildInputField.
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "discount-editor-content");

        // The overview card exists only when editing; skipping sequence 3 in create mode still
        // keeps cards 4 and 5 on stable sequences.
        if (IsUpdate)
        {
            BuildCard(builder, 3, "bi-info-circle", PricingLocalizer[PricingResource.Discount_Overview], BuildOverview);
        }

        BuildCard(builder, 4, "bi-card-text", PricingLocalizer[PricingResource.Basic_Information], BuildBasicInformation);
        BuildCard(builder, 5, "bi-percent", PricingLocalizer[PricingResource.Discount_Settings], BuildDiscountSettings);
        builder.CloseElement();

        // Placed inside the EditForm but outside the content div, so its submit button still
        // submits the form.
        BuildFooter(builder, 6);
    }

    private void BuildOverview(RenderTreeBuilder builder)
    {
        // Id, paid orders and plans count are rendered as links built from Discount.Id; status and
        // creation time pass a null link and render as plain values.
        BuildDetailItem(builder, 0, "icon-primary", "bi-hash", PricingLocalizer[PricingResource.Discount_ID],
            "/tracking/changes/" + Discount.Id, b => b.AddContent(0, Discount.Id));
        BuildDetailItem(builder, 1, "icon-info", "bi-flag", PricingLocalizer[PricingResource.Status],
            null, b => b.AddContent(0, HtmlHelper.GetColoredDiscountState(Discount.State)));
        BuildDetailItem(builder, 2, "icon-financial", "bi-receipt", PricingLocalizer[PricingResource.Paid_Orders],
            "/payment/orders/discount/" + Discount.Id, b => b.AddContent(0, Discount.OrdersCount));
        BuildDetailItem(builder, 3, "icon-success", "bi-list-ul", PricingLocalizer[PricingResource.Plans_Count],
            "/pricing/plans/" + Discount.Id, b => b.AddContent(0, Discount.PlansCount));
        BuildDetailItem(builder, 4, "icon-info", "bi-calendar-event", PricingLocalizer[PricingResource.Created_On],
            null, b => b.AddContent(0, Discount.CreationTime.FullDateLongTime));
    }

    private void BuildBasicInformation(RenderTreeBuilder builder)
    {
        // Each field gets its current value, a setter and an expression naming the property; the
        // expression is what lets EditContext and ValidationMessage identify the field.
        BuildInputField<InputText, string>(builder, 0, PricingLocalizer[PricingResource.Discount_Name], true, "form-control",
            Input.Name, value => Input.Name = value, () => Input.Name);

        BuildInputField<InputSelect<DiscountType>, DiscountType>(builder, 1, PricingLocalizer[PricingResource.Discount_Type], true, "form-control form-select",
            Input.Type, value =>
            {
                // Besides storing the new type, the unit is recomputed so both value labels show
                // the matching unit on the next render.
                Input.Type = value;
                GetDiscountUnit();
            }, () => Input.Type, BuildEnumOptions<DiscountType>());

        BuildInputField<InputSelect<DiscountStatus>, DiscountStatus>(builder, 2, PricingLocalizer[PricingResource.Status], true, "form-control form-select",
            Input.Status, value => Input.Status = value, () => Input.Status, BuildEnumOptions<DiscountStatus>());
    }

    private void BuildDiscountSettings(RenderTreeBuilder builder)
    {
        // The label embeds the current unit in parentheses; the required flag only adds the red
        // asterisk, while actual validation comes from the DTO's annotations.
        BuildInputField<InputNumber<decimal>, decimal>(builder, 0, $"{PricingLocalizer[PricingResource.Discount_FirstCycleValue]} ({DiscountUnit})", true, "form-control",
            Input.FirstCycleValue, value => Input.FirstCycleValue = value, () => Input.FirstCycleValue);

        BuildInputField<InputNumber<decimal>, decimal>(builder, 1, $"{PricingLocalizer[PricingResource.Discount_SubsequentCycleValue]} ({DiscountUnit})", false, "form-control",
            Input.SubsequentCycleValue, value => Input.SubsequentCycleValue = value, () => Input.SubsequentCycleValue);

        BuildInputField<InputDate<DateTime>, DateTime>(builder, 2, PricingLocalizer[PricingResource.Discount_StartDateTime], false, "form-control",
            Input.StartDateTime, value => Input.StartDateTime = value, () => Input.StartDateTime);

        BuildInputField<InputDate<DateTime>, DateTime>(builder, 3, PricingLocalizer[PricingResource.Discount_EndDateTime], false, "form-control",
            Input.EndDateTime, value => Input.EndDateTime = value, () => Input.EndDateTime);
    }

    /// <summary>
    /// OpenRegion gives the footer its own sequence space, which is why numbering inside restarts
    /// at 0.
    /// </summary>
    private void BuildFooter(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "discount-editor-footer");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "footer-buttons-container");

        builder.OpenElement(4, "button");
        builder.AddAttribute(5, "type", "submit");
        builder.AddAttribute(6, "class", "btn btn-success");
        builder.OpenElement(7, "i");
        // Produces "bi bi-check-lg me-2" when updating and "bi bi-plus-lg me-2" when creating.
        builder.AddAttribute(8, "class", "bi bi-" + (IsUpdate ? "check-lg" : "plus-lg") + " me-2");
        builder.CloseElement();
        // The localizer returns a LocalizedString, and the cast turns it into the text passed to
        // AddContent.
        builder.AddContent(9, (string)(IsUpdate ? CoreLocalizer[CoreResource.Update] : CoreLocalizer[CoreResource.Create]));
        builder.CloseElement();

        // The history link needs both update mode and the "Changes" permission; it uses the
        // DiscountId parameter, not the loaded Discount.Id.
        if (IsUpdate && CurrentUser.HasPermission("Changes"))
        {
            builder.OpenElement(10, "a");
            builder.AddAttribute(11, "href", "/tracking/changes/" + DiscountId);
            builder.AddAttribute(12, "class", "btn btn-outline-primary");
            builder.AddMarkupContent(13, "<i class=\"bi bi-clock-history me-2\"></i>");
            builder.AddContent(14, (string)CoreLocalizer[CoreResource.Changes_History]);
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The body goes inside a "row g-3" container, so the "col-12 col-md-6" items built by the
    /// other helpers sit two per row from medium width up. The icon name is inserted into raw
    /// markup.
    /// </summary>
    private static void BuildCard(RenderTreeBuilder builder, int sequence, string icon, string title, RenderFragment body)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "detail-card mb-3");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "detail-card-header");
        builder.AddMarkupContent(4, $"<i class=\"bi {icon} me-2\"></i>");
        builder.AddContent(5, title);
        builder.CloseElement();
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "detail-card-body");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "row g-3");
        builder.AddContent(10, body);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private static void BuildDetailItem(RenderTreeBuilder builder, int sequence, string iconColor, string icon, string label, string? link, RenderFragment value)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-12 col-md-6");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "detail-item-enhanced");
        builder.AddMarkupContent(4, $"<div class=\"detail-icon {iconColor}\"><i class=\"bi {icon}\"></i></div>");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "detail-content");
        builder.OpenElement(7, "label");
        builder.AddAttribute(8, "class", "detail-label");
        builder.AddContent(9, label);
        builder.CloseElement();
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "detail-value");

        // The linked and plain branches use different sequences (12 to 15 against 16), so
        // switching between them replaces frames instead of mismatching them.
        if (link != null)
        {
            builder.OpenElement(12, "a");
            builder.AddAttribute(13, "class", "text-decoration-none");
            builder.AddAttribute(14, "href", link);
            builder.AddContent(15, value);
            builder.CloseElement();
        }
        else
        {
            builder.AddContent(16, value);
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The TInput constraint guarantees that the Value, ValueChanged and ValueExpression parameters
    /// set below exist on the component.
    /// </summary>
    private void BuildInputField<TInput, TValue>(RenderTreeBuilder builder, int sequence, string label, bool required, string inputClass,
        TValue value, Action<TValue> valueChanged, Expression<Func<TValue>> valueExpression, RenderFragment? childContent = null)
        where TInput : InputBase<TValue>
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-12 col-md-6");

        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "class", "form-label fw-medium");
        builder.AddContent(4, label);
        if (required)
        {
            builder.AddContent(5, " ");
            builder.AddMarkupContent(6, "<span class=\"text-danger\">*</span>");
        }
        builder.CloseElement();

        builder.OpenComponent<TInput>(7);
        builder.AddComponentParameter(8, "class", inputClass);
        builder.AddComponentParameter(9, nameof(InputBase<TValue>.Value), value);
        // Creating the callback with this as receiver makes the component re-render after each
        // change, which refreshes dependent labels such as the unit.
        builder.AddComponentParameter(10, nameof(InputBase<TValue>.ValueChanged), EventCallback.Factory.Create<TValue>(this, valueChanged));
        builder.AddComponentParameter(11, nameof(InputBase<TValue>.ValueExpression), valueExpression);
        // Only the select fields pass options; text, number and date inputs get no ChildContent.
        if (childContent != null)
        {
            builder.AddComponentParameter(12, "ChildContent", childContent);
        }
        builder.CloseComponent();

        builder.OpenComponent<ValidationMessage<TValue>>(13);
        // Bound to the same expression as the input, so errors appear under the field they belong
        // to.
        builder.AddComponentParameter(14, nameof(ValidationMessage<TValue>.For), valueExpression);
        builder.AddComponentParameter(15, "class", "text-danger small mt-1");
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Returns a fragment rather than rendering at once, so the options are emitted inside the
    /// InputSelect that receives them as ChildContent.
    /// </summary>
    private static RenderFragment BuildEnumOptions<TEnum>() where TEnum : struct, Enum => builder =>
    {
        foreach (Enum e in Enum.GetValues(typeof(TEnum)))
        {
            // Reusing sequences 0 to 2 on each loop pass is the usual pattern for repeated
            // content. The option value is the enum value, and its visible text comes from
            // GetEnumDisplayName.
            builder.OpenElement(0, "option");
            builder.AddAttribute(1, "value", e);
            builder.AddContent(2, e.GetEnumDisplayName());
            builder.CloseElement();
        }
    };

    #endregion

    #region Injects

    /// <summary>
    /// Provides the payment currency used when deriving DiscountUnit.
    /// </summary>
    [Inject] private ISettingAccessorService SettingAccessorService { get; set; } = default!;
    /// <summary>
    /// Checked only for the "Changes" permission that controls the history link in the footer.
    /// </summary>
    [Inject] private ICurrentUser CurrentUser { get; set; } = default!;
    /// <summary>
    /// Receives DISCOUNT_CREATED or DISCOUNT_UPDATED through PublishMessage after each submit.
    /// </summary>
    [Inject] private MessageService MessageService { get; set; } = default!;
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    [Inject] private IStringLocalizer<CoreResource> CoreLocalizer { get; set; } = default!;
    [Inject] private IStringLocalizer<PricingResource> PricingLocalizer { get; set; } = default!;
    [Inject] private Services.Categories.IPlanCategoryService PlanCategoryService { get; set; } = default!;
    [Inject] private Services.Plans.IPlanService PlanService { get; set; } = default!;
    [Inject] private IDiscountService DiscountService { get; set; } = default!;
    [Inject] private IModalService ModalService { get; set; } = default!;
    [Inject] private IToastService ToastService { get; set; } = default!;
    [Inject] private ICookieAuthenticationService CookieAuthenticationService { get; set; } = default!;

    #endregion
}
