using Blazored.Modal;
using Blazored.Modal.Services;
using SeldeLia.DevKit.Contracts.Services;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components;

[Authorize]
public partial class Plans : ComponentBase
{
    /// <summary>
    /// May be null or empty. Either way the header renders with no rows, followed by the "no items"
    /// message.
    /// </summary>
    [Parameter] public IEnumerable<GetPlanDto> Model { get; set; } = default!;

    #region Injects

    [Inject] private IStringLocalizer<CoreResource> CoreLocalizer { get; set; } = default!;
    [Inject] private IStringLocalizer<PricingResource> PricingLocalizer { get; set; } = default!;
    [Inject] private ISettingAccessorService SettingAccessorService { get; set; } = default!;
    [Inject] private IModalService ModalService { get; set; } = default!;

    #endregion

    /// <summary>
    /// The dialog receives the id under the name of CreateOrUpdatePlan.PlanId, which puts it in
    /// update mode. The list refreshes only when a change message reaches the page.
    /// </summary>
    protected virtual void ShowPlanUpdateModal(string id)
    {
        var modalParameters = new ModalParameters();
        modalParameters.Add(nameof(CreateOrUpdatePlan.PlanId), id);

        ModalService.Show<CreateOrUpdatePlan>(PricingLocalizer[PricingResource.Update_Plan], modalParameters, new ModalOptions()
        {
            Class = "blazored-modal width-xs-90 width-md-50"
        });
    }
}
