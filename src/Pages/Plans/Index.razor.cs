/*
 * Drives the plans search page, which can be scoped to a discount given in the route. Every
 * parameter set reloads the discount name first and then the search results. Page changes, search
 * form changes and non-blank MessageService messages each set IsLoading, render once, and rerun
 * the same search with the shared SearchPlansInputDto. The MessageService subscription made at
 * initialization is removed again in Dispose.
 */
using Blazored.Modal.Services;
using Blazored.Toast.Services;
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Resources;
using SeldeLia.DevKit.Pricing.Services.Categories;
using SeldeLia.DevKit.Pricing.Services.Discounts;
using SeldeLia.DevKit.Pricing.Services.Plans;
using SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components;
using SeldeLia.DevKit.Web.Blazor.Server.CookieAuthentication;
using SeldeLia.DevKit.Web.Blazor.Server.Extensions;
using SeldeLia.DevKit.Web.Blazor.Server.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans;

[Authorize]
[Authorize("Plans")]
[Route("/pricing/plans/{DiscountId?}")]
public partial class Index : ComponentBase, IDisposable
{
    #region Dependency injection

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

    #region Parameters

    /// <summary>
    /// IsNullOrEmptyOrWhiteSpace in GetDiscountName treats a blank id as no discount.
    /// </summary>
    [Parameter]
    public string DiscountId { get; set; } = string.Empty;

    #endregion

    #region Properties

    //INFO: Data fields

    protected string DiscountName = "";
    /// <summary>
    /// Holds the paging and filter state between searches: OnSearchChanged replaces it,
    /// OnPageChanged changes its page number, and GetPlans writes the current DiscountId into it
    /// before every call.
    /// </summary>
    protected SearchPlansInputDto SearchPlansInputDto = new();
    /// <summary>
    /// Keeps the last successful result; a failed search leaves it as it was.
    /// </summary>
    protected SearchOutputDto<GetPlanDto> SearchPlansOutputDto = new();

    //INFO: Control fields

    protected bool IsLoading = true;

    #endregion

    #region Methods

    //INFO: Base override methods

    protected override async Task OnInitializedAsync()
    {
        // Removed in Dispose; without that, the service would keep a reference to this page and
        // keep invoking it.
        MessageService.OnMessage += HandleReceivedMessage;

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Runs after initialization and again whenever parameters change, e.g. navigating from
    /// /pricing/plans/a to /pricing/plans/b reloads both the name and the list.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        await GetDiscountName();

        await GetPlans();
    }

    //INFO: Class methods

    protected virtual async Task GetPlans()
    {
        // Copying the id on every call means a DTO replaced by OnSearchChanged still searches
        // within the route's discount.
        SearchPlansInputDto.DiscountId = DiscountId;

        var result = await PlanService.SearchPlans(SearchPlansInputDto);

        if (result.IsSuccess)
        {
            SearchPlansOutputDto = result.Value;
        }
        else
        {
            result.ShowErrorToast(ToastService);
        }

        // Cleared on both success and failure, so a failed search shows the previous results
        // instead of a spinner that never ends.
        IsLoading = false;

        // An explicit render is needed because GetPlans is also awaited from the message handler,
        // which the framework does not render after on its own.
        StateHasChanged();
    }

    protected virtual async Task OnPageChanged(int pageNumber)
    {
        IsLoading = true;

        // Rendering before the await shows the loading component while the search runs.
        StateHasChanged();

        SearchPlansInputDto.PageNumber = pageNumber;

        await GetPlans();
    }

    protected virtual async Task OnSearchChanged(SearchPlansInputDto searchPlansInputDto)
    {
        IsLoading = true;

        StateHasChanged();

        // The incoming DTO replaces the stored one, so its own page number is used, not the
        // current page.
        SearchPlansInputDto = searchPlansInputDto;

        await GetPlans();
    }

    protected virtual async Task GetDiscountName()
    {
        // Reset first, so that a blank id or a failed lookup removes the banner left from a
        // previous discount.
        DiscountName = "";
        if (!DiscountId.IsNullOrEmptyOrWhiteSpace())
        {
            var result = await DiscountService.GetDiscount(DiscountId);

            if (result.IsSuccess)
            {
                DiscountName = result.Value.Name;
            }
            else
            {
                result.ShowErrorToast(ToastService);
            }
        }
    }

    /// <summary>
    /// The event passes only a key, so this handler is async void. A blank key is ignored, and any
    /// other key triggers a reload whatever its value.
    /// </summary>
    protected virtual async void HandleReceivedMessage(string messageKey)
    {
        if (!messageKey.IsNullOrEmptyOrWhiteSpace())
        {
            IsLoading = true;

            StateHasChanged();

            await GetPlans();
        }
    }

    public void Dispose()
    {
        MessageService.OnMessage -= HandleReceivedMessage;
    }

    #endregion
}
