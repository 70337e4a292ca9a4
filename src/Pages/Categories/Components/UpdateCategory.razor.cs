/*
 * Modal component that edits a plan category. On start it loads the category named by CategoryId,
 * copies its fields into an editable UpdatePlanCategoryDto, and then sets a CSS class from the
 * loaded category type. On submit it sends the DTO back for the same id. The command result is
 * then passed in turn to a toast, a CATEGORY_UPDATED message and closing of the cascaded modal
 * instance.
 */
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Resources;
using SeldeLia.DevKit.Pricing.Services.Categories;
using SeldeLia.DevKit.Pricing.Services.Discounts;
using SeldeLia.DevKit.Pricing.Services.Plans;
using SeldeLia.DevKit.Pricing.UI.Helpers;
using SeldeLia.DevKit.Web.Blazor.Server.CookieAuthentication;
using SeldeLia.DevKit.Web.Blazor.Server.Extensions;
using SeldeLia.DevKit.Web.Blazor.Server.Services;
using Blazored.Modal;
using Blazored.Modal.Services;
using Blazored.Toast.Services;
using SeldeLia.DevKit.Pricing.Domain.Categories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Categories.Components;

[Authorize]
public partial class UpdateCategory : ComponentBase
{
    [Inject] private ICurrentUser CurrentUser { get; set; } = null!;
    [Inject] private MessageService MessageService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;

    [Inject] private IStringLocalizer<CoreResource> CoreLocalizer { get; set; } = null!;
    [Inject] private IStringLocalizer<PricingResource> PricingLocalizer { get; set; } = null!;


    [Inject] private IPlanCategoryService PlanCategoryService { get; set; } = null!;
    [Inject] private IPlanService PlanService { get; set; } = null!;
    [Inject] private IDiscountService DiscountService { get; set; } = null!;
    [Inject] private IModalService ModalService { get; set; } = null!;
    [Inject] private IToastService ToastService { get; set; } = null!;
    [Inject] private ICookieAuthenticationService CookieAuthenticationService { get; set; } = null!;

    /// <summary>
    /// The same id is used both to load the category and to send the update.
    /// </summary>
    [Parameter] public string CategoryId { get; set; } = null!;
    [CascadingParameter] protected BlazoredModalInstance ModalInstance { get; set; } = null!;

    /// <summary>
    /// Set only by CategoryTypeChanged: "d-none" for Standalone, otherwise empty.
    /// </summary>
    protected string OnProductCategoryTypeCssClass = "";
    protected UpdatePlanCategoryDto Category = new();

    protected override async Task OnInitializedAsync()
    {
        // The order matters: the class must be computed after loading, or it would reflect the
        // default DTO's CategoryType instead of the stored one.
        await GetCategory();
        CategoryTypeChanged();
    }

    protected virtual async Task GetCategory()
    {
        var categoryResult = await PlanCategoryService.GetCategory(CategoryId);
        // On failure an error toast is shown and Category keeps its previous value.
        // CategoryTypeChanged still runs afterwards.
        if (!categoryResult.IsSuccess)
        {
            categoryResult.ShowErrorToast(ToastService);
            return;
        }

        // Only DisplayName, SystemName, CategoryType and SubscriptionType are copied into a fresh
        // DTO, so the update sends just these four fields.
        Category = new UpdatePlanCategoryDto
        {
            DisplayName = categoryResult.Value!.DisplayName,
            SystemName = categoryResult.Value!.SystemName,
            CategoryType = categoryResult.Value!.CategoryType,
            SubscriptionType = categoryResult.Value.SubscriptionType
        };
    }

    protected virtual async Task HandleUpdateCategory()
    {
        var commandResult = await PlanCategoryService.UpdateCategory(CategoryId, Category);

        // The result flows through the chain in this order: toast, then publish under
        // CATEGORY_UPDATED, then close the modal.
        commandResult
            .ShowToast(ToastService)
            .PublishMessage(MessageService, Constants.CATEGORY_UPDATED)
            .CloseModal(ModalInstance);
    }

    protected virtual void CategoryTypeChanged()
    {
        // Standalone gets Bootstrap's hide class. Any other type clears it, so switching the type
        // back shows the section again.
        if (Category.CategoryType == PlanCategoryType.Standalone)
        {
            OnProductCategoryTypeCssClass = "d-none";
            return;
        }

        OnProductCategoryTypeCssClass = "";
    }
}
