using SeldeLia.DevKit.Contracts.Services;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components;

[Authorize]
public partial class PlansToOrder : ComponentBase
{
    /// <summary>
    /// Rendered as given, one card per plan in enumeration order. Null or empty shows the "no
    /// plans" message instead.
    /// </summary>
    [Parameter] public IEnumerable<GetPlanDto> Plans { get; set; } = default!;

    #region Injects

    [Inject] private IStringLocalizer<PricingResource> PricingLocalizer { get; set; } = default!;
    [Inject] private ISettingAccessorService SettingAccessorService { get; set; } = default!;

    #endregion
}
