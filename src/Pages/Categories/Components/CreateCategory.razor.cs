/*
 * Code-behind for an authorized Blazor component, shown inside a Blazored modal, that creates a
 * plan category. The form binds to Input, and HandleCreateCategory sends it to the plan category
 * service. It then passes the result through a fluent chain that uses the toast service, the
 * message service and the hosting modal instance. CategoryTypeChanged recomputes a CSS class from
 * the chosen category type.
 */
using Blazored.Modal;
using Blazored.Modal.Services;
using Blazored.Toast.Services;
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Core.Helpers;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Pricing.Domain.Categories;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Resources;
using SeldeLia.DevKit.Pricing.Services.Categories;
using SeldeLia.DevKit.Pricing.Services.Discounts;
using SeldeLia.DevKit.Pricing.Services.Plans;
using SeldeLia.DevKit.Pricing.UI.Helpers;
using SeldeLia.DevKit.Web.Blazor.Server.CookieAuthentication;
using SeldeLia.DevKit.Web.Blazor.Server.Extensions;
using SeldeLia.DevKit.Web.Blazor.Server.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Categories.Components;

[Authorize]
public partial class CreateCategory : ComponentBase
{
    /// <summary>
    /// Cascaded from the hosting Blazored modal and used only by CloseModal, so the component
    /// expects to be opened through the modal service.
    /// </summary>
    [CascadingParameter] protected BlazoredModalInstance ModalInstance { get; set; }
    
    /// <summary>
    /// Each component instance starts with a fresh DTO, and this same object is what gets
    /// submitted.
    /// </summary>
    protected CreatePlanCategoryDto Input = new();
    protected string OnProductCategoryTypeCssClass = "";
    
    protected virtual async Task HandleCreateCategory()
    {
        // The chain runs in a fixed order: toast first, then a message published with the
        // category-created constant and an empty second argument, then the modal call.
        var result = await PlanCategoryService.CreateCategory(Input);
        result.ShowToast(ToastService)
            .PublishMessage(MessageService, Constants.CATEGORY_CREATED, "")
            .CloseModal(ModalInstance);
    }

    protected virtual void CategoryTypeChanged()
    {
        // Standalone gives "d-none" (Bootstrap hide), and any other type gives "". The class is
        // recomputed only when this method is called, not when Input changes on its own.
        OnProductCategoryTypeCssClass = Input.CategoryType is PlanCategoryType.Standalone
            ? "d-none"
            : "";
    }

    #region Dependencies

    /// <summary>
    /// Blazor fills these injected properties before the component's lifecycle methods run.
    /// </summary>
    [Inject] private MessageService MessageService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IStringLocalizer<CoreResource> CoreLocalizer { get; set; }
    [Inject] private IStringLocalizer<PricingResource> PricingLocalizer { get; set; }
    [Inject] private IPlanCategoryService PlanCategoryService { get; set; }
    [Inject] private IPlanService PlanService { get; set; }
    [Inject] private IDiscountService DiscountService { get; set; }
    [Inject] private IModalService ModalService { get; set; }
    [Inject] private IToastService ToastService { get; set; }
    [Inject] private ICookieAuthenticationService CookieAuthenticationService { get; set; }

    #endregion
}
