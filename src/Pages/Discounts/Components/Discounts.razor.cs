/*
 * Code-behind for a discount list component that is given its discounts as a parameter. For one
 * row it opens the CreateOrUpdateDiscount dialog through the modal service. The title is
 * localized, and the row id is passed under the name of the dialog's DiscountId parameter.
 */
using Blazored.Modal;
using Blazored.Modal.Services;
using SeldeLia.DevKit.Contracts.Services;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Discounts.Components;

[Authorize]
public partial class Discounts : ComponentBase
{
    [Parameter] public IEnumerable<GetDiscountDto> Model { get; set; } = default!;

    protected virtual void ShowDiscountUpdateModal(string id)
    {
        var modalParameters = new ModalParameters();
        // The key comes from nameof, so it follows any rename of
        // CreateOrUpdateDiscount.DiscountId. The dialog receives the id as that parameter.
        modalParameters.Add(nameof(CreateOrUpdateDiscount.DiscountId), id);

        ModalService.Show<CreateOrUpdateDiscount>(PricingLocalizer[PricingResource.Update_Discount], modalParameters, new ModalOptions()
        {
            Class = "blazored-modal width-xs-90 width-md-50"
        });
    }

    #region Injects

    [Inject] private ISettingAccessorService SettingAccessorService { get; set; } = default!;
    [Inject] private IStringLocalizer<CoreResource> CoreLocalizer { get; set; } = default!;
    [Inject] private IStringLocalizer<PricingResource> PricingLocalizer { get; set; } = default!;
    [Inject] private IModalService ModalService { get; set; } = default!;

    #endregion
}
