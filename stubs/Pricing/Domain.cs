// Replacement for the SeldeLia.DevKit.Pricing back end (outside code that cannot be had): its domain
// enums.
using System.ComponentModel.DataAnnotations;

namespace SeldeLia.DevKit.Pricing.Domain.Categories
{
    /// <summary>Product categories carry a subscription and recurring billing; standalone ones bill once.</summary>
    public enum PlanCategoryType
    {
        Product,
        Standalone
    }

    public enum SubscriptionType
    {
        [Display(Name = "One plan at a time")] Single,
        [Display(Name = "Several plans at once")] Multiple
    }
}

namespace SeldeLia.DevKit.Pricing.Domain.Plans
{
    public enum PlanStatus
    {
        [Display(Name = "Enabled")] Enable,
        [Display(Name = "Disabled")] Disable
    }
}

namespace SeldeLia.DevKit.Pricing.Domain.Discounts
{
    public enum DiscountType
    {
        Percentage,
        [Display(Name = "Fixed amount")] Buck
    }

    public enum DiscountStatus
    {
        [Display(Name = "Enabled")] Enable,
        [Display(Name = "Disabled")] Disable
    }

    /// <summary>Worked out from the status, the dates and now.</summary>
    public enum DiscountState
    {
        [Display(Name = "Not started")] NotStarted,
        Active,
        Expired,
        Disabled
    }
}
