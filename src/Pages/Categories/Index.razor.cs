/*
 * Routed page at /pricing/categories, gated by authorization and the "PlanCategories" policy, that
 * lists plan categories and offers a create button. On initialization it subscribes to
 * MessageService.OnMessage and then loads the list through PlanCategoryService. The list goes to
 * the Categories component as its Model. Any later non-blank message reloads the list and
 * re-renders. Dispose removes the subscription.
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

namespace SeldeLia.DevKit.Pricing.UI.Pages.Categories;

[Authorize]
[Authorize("PlanCategories")]
[Route("/pricing/categories")]
public class Index : ComponentBase, IDisposable
{
    /// <summary>
    /// Starts as an empty list so the child table has a non-null Model before the first load
    /// finishes. It is replaced only on a successful load.
    /// </summary>
    protected IEnumerable<GetPlanCategoryDto> Categories = new List<GetPlanCategoryDto>();
    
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
        var title = PricingLocalizer[PricingResource.Categories].Value;

        builder.OpenComponent<PageTitle>(0);
        // The same localized title string feeds both the browser tab title and the visible h1.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, title)));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n\r\n");

        builder.OpenElement(4, "h1");
        builder.AddAttribute(5, "class", "page-title");
        builder.AddContent(6, title);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n\r\n");

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "col-auto");
        builder.OpenElement(10, "a");
        builder.AddAttribute(11, "class", "btn f-sm btn-success");
        builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
        {
            // Opens the create modal with no parameters. Nothing here reloads the list afterwards;
            // a refresh happens only through a received message.
            ModalService.Show<Components.CreateCategory>(PricingLocalizer[PricingResource.Create_Category], new ModalOptions()
            {
                Class = "blazored-modal width-xs-90 width-md-50"
            });
        }));
        builder.AddContent(13, PricingLocalizer[PricingResource.Create_Category].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(14, "\r\n\r\n");

        builder.OpenComponent<Components.Categories>(15);
        // Passes the current reference. Each successful load assigns a new collection, so the next
        // render hands the child the fresh data.
        builder.AddComponentParameter(16, nameof(Components.Categories.Model), Categories);
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // Subscribing before the first load means a message that arrives during loading still
        // triggers a reload. Every subscription must be undone in Dispose.
        MessageService.OnMessage += HandleReceivedMessage;
        
        await GetCategories();
    }

    protected virtual async Task GetCategories()
    {
        // On failure the previous list is kept and only an error toast is shown, so the table
        // keeps showing stale rows rather than clearing.
        var result = await PlanCategoryService.GetCategories();

        if (result.IsSuccess)
        {
            Categories = result.Value;
        }
        else
        {
            result.ShowErrorToast(ToastService);
        }
    }

    /// <summary>
    /// async void because it is an event handler; the MessageService caller does not wait for the
    /// reload to finish.
    /// </summary>
    protected virtual async void HandleReceivedMessage(string messageKey)
    {
        // The message content is not otherwise inspected, so any non-blank key reloads categories.
        // Null, empty or whitespace keys are ignored.
        if (!messageKey.IsNullOrEmptyOrWhiteSpace())
        {
            await GetCategories();
            // Needed because this runs from an external event rather than a Blazor UI event, so no
            // re-render would happen on its own.
            StateHasChanged();
        }
    }

    public void Dispose()
    {
        // Without this, the service would keep a reference to the disposed page and keep calling
        // its handler.
        MessageService.OnMessage -= HandleReceivedMessage;
    }
}
