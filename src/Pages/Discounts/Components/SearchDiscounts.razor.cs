using Blazored.Modal.Services;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Discounts.Components;

[Authorize]
public partial class SearchDiscounts : ComponentBase
{
    [Parameter] public EventCallback<SearchDiscountsInputDto> SearchChangedCallback { get; set; }

    /// <summary>
    /// One instance for the life of the component; the inputs bind into it and this same reference
    /// is handed to the parent on each submit.
    /// </summary>
    protected SearchDiscountsInputDto SearchDiscountsInputDto = new();

    protected virtual async Task HandleSearchDiscounts()
    {
        // Back to the first page before the parent runs the new search.
        SearchDiscountsInputDto.PageNumber = 1;
        await SearchChangedCallback.InvokeAsync(SearchDiscountsInputDto);
    }

    #region Injects

    [Inject] private IStringLocalizer<CoreResource> CoreLocalizer { get; set; } = default!;
    [Inject] private IStringLocalizer<PricingResource> PricingLocalizer { get; set; } = default!;
    [Inject] private IModalService ModalService { get; set; } = default!;

    #endregion
}
