/*
 * Blazor page at /pricing/discounts that loads a paged discount search from the discount service
 * and keeps the result for rendering. Changing the page, changing the search, and receiving a
 * non-blank message from the shared message service each follow the same path: set the loading
 * flag, rerender, then rerun the search with the current input. The message handler is subscribed
 * on initialization and removed on disposal, so those two steps must stay paired.
 */
using Blazored.Modal.Services;
using Blazored.Toast.Services;
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Core.Helpers;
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
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Discounts;

[Authorize]

[Authorize("Discounts")]
[Route("/pricing/discounts")]
public partial class Index : ComponentBase, IDisposable
{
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
    /// Holds the current query; a page change updates it in place, while a search change replaces
    /// it entirely.
    /// </summary>
    protected SearchDiscountsInputDto SearchDiscountsInputDto = new();

    protected SearchOutputDto<GetDiscountDto> SearchDiscountsOutputDto = new();


    /// <summary>
    /// Starts true so the first render shows loading until the initial search finishes.
    /// </summary>
    protected bool IsLoading = true;
    
    protected override async Task OnInitializedAsync()
    {
        MessageService.OnMessage += HandleReceivedMessage; 
        
        await GetDiscounts();
    }

    protected virtual async Task GetDiscounts()
    {
        var result = await DiscountService.SearchDiscounts(SearchDiscountsInputDto);
        
        // On failure the previous output is left in place and an error toast is shown instead.
        if (result.IsSuccess)
            SearchDiscountsOutputDto = result.Value!;
        else
            result.ShowErrorToast(ToastService);
        
        // Cleared on both success and failure so the loading state ends either way.
        IsLoading = false;
        
        // The message handler runs from an event rather than a Blazor callback, so it gets no
        // automatic rerender.
        StateHasChanged();
    }

    protected virtual async Task OnPageChanged(int pageNumber)
    {
        IsLoading = true;
        
        // Renders the loading state before the await, so it shows while the query runs.
        StateHasChanged();
        
        // For example, a pageNumber of 3 changes only PageNumber and leaves the other filters as
        // they were.
        SearchDiscountsInputDto.PageNumber = pageNumber;

        await GetDiscounts();
    }
    
    protected virtual async Task OnSearchChanged(SearchDiscountsInputDto searchDiscountsInputDto)
    {
        IsLoading = true;
        
        StateHasChanged();
        
        SearchDiscountsInputDto = searchDiscountsInputDto;

        await GetDiscounts();
    }

    protected virtual async void HandleReceivedMessage(string messageKey)
    {
        // Any non-blank key triggers a reload, and its value is not otherwise inspected.
        if (messageKey.IsNullOrEmptyOrWhiteSpace())
            return;

        IsLoading = true;
        
        StateHasChanged();
        
        await GetDiscounts();
    }
    
    public void Dispose()
    {
        // Removes the subscription so the message service no longer calls into this page after it
        // is gone.
        MessageService.OnMessage -= HandleReceivedMessage;
    }
}
