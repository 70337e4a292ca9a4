/*
 * Builds Razor MarkupString fragments that show prices with their currency, and colored badges for
 * discount state and plan status. It also returns a fixed HTML features list. Both price methods
 * follow the same path: a missing price gives empty markup, a zero price gives only the free
 * label, and any other price is formatted with the currency's symbol and DecimalDigits. When a
 * lower discounted price exists, the original is struck through before it, and the currency code
 * always comes last.
 */
using SeldeLia.DevKit.Contracts.Dtos.Settings;
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Pricing.Domain.Discounts;
using SeldeLia.DevKit.Pricing.Domain.Plans;
using Microsoft.AspNetCore.Components;

namespace SeldeLia.DevKit.Pricing.UI.Helpers;

public static class HtmlHelper
{
    /// <summary>
    /// Admin-style price markup with fixed Bootstrap classes. For example, price 100,
    /// discountedPrice 80 and a currency with symbol "$" and code "USD" give a red struck "$" plus
    /// formatted 100, a green "$" plus formatted 80, then a small dark "USD" span.
    /// </summary>
    public static MarkupString GetColoredPrice(this decimal? price, decimal? discountedPrice, GetCurrencyDto currency, string freePriceLable = "Free")
    {
        if (!price.HasValue)
            return new MarkupString(string.Empty);

        // This runs before the discount check, so a zero price shows only the free label, even
        // when a discount is given, and has no symbol or code.
        if (price.Value == decimal.Zero)
            return new MarkupString($"<span class='text-success'>{freePriceLable}</span>");

        var symbol = currency.Symbol;
        var decimalDigits = currency.DecimalDigits;
        var priceFormatted = price.Value.ToFormattedPrice(decimalDigits);
        var htmlContent = "";

        // The discount is shown only when it is strictly lower than the price. An equal or higher
        // discounted price falls to the else branch and shows the plain price.
        if (discountedPrice != null && discountedPrice < price)
        {
            htmlContent += $"<span class='text-danger text-decoration-line-through m-1'>{symbol}{priceFormatted}</span>";
            var discountedFormatted = discountedPrice.Value.ToFormattedPrice(decimalDigits);
            htmlContent += $"<span class='text-success'>{symbol}{discountedFormatted}</span>";
        }
        else
        {
            htmlContent += $"<span class='text-success'>{symbol}{priceFormatted}</span>";
        }

        // This is appended after both branches, so every non-zero price ends with the currency
        // code.
        htmlContent += $"<span class='text-dark f-xs m-1'>{currency.Code}</span>";
        return new MarkupString(htmlContent);
    }

    /// <summary>
    /// Same rules as GetColoredPrice, but every span's classes come from parameters so the pricing
    /// page can restyle them. A zero price here uses the active-price classes for the free label.
    /// </summary>
    public static MarkupString GetColoredPriceToDisplayInPricingPage(
        this decimal? price,
        decimal? discountedPrice,
        GetCurrencyDto currency,
        string freePriceLable = "Free",
        string currencyCodeCssClasses = "text-warning f-xs m-1",
        string activePriceCssClasses = "text-white h2 font-weight-600 font-size-2-5rem",
        string inctivePriceCssClasses = "text-danger text-decoration-line-through f-sm m-1")
    {
        if (!price.HasValue)
            return new MarkupString(string.Empty);

        if (price.Value == decimal.Zero)
            return new MarkupString($"<span class='{activePriceCssClasses}'>{freePriceLable}</span>");

        var symbol = currency.Symbol;
        var decimalDigits = currency.DecimalDigits;
        var priceFormatted = price.Value.ToFormattedPrice(decimalDigits);
        var htmlContent = "";

        // Strictly lower, as above: the original gets the inactive classes and the discounted
        // value gets the active ones.
        if (discountedPrice != null && discountedPrice < price)
        {
            htmlContent += $"<span class='{inctivePriceCssClasses}'>{symbol}{priceFormatted}</span>";
            var discountedFormatted = discountedPrice.Value.ToFormattedPrice(decimalDigits);
            htmlContent += $"<span class='{activePriceCssClasses}'>{symbol}{discountedFormatted}</span>";
        }
        else
        {
            htmlContent += $"<span class='{activePriceCssClasses}'>{symbol}{priceFormatted}</span>";
        }

        htmlContent += $"<span class='{currencyCodeCssClasses}'>{currency.Code}</span>";
        return new MarkupString(htmlContent);
    }


    /// <summary>
    /// Unit suffix for a discount amount: Percentage gives "%", Buck gives the currency symbol, and
    /// any other value gives an empty string.
    /// </summary>
    public static string GetDiscountUnit(this DiscountType type, GetCurrencyDto currency)
    {
        return type switch
        {
            DiscountType.Percentage => "%",
            DiscountType.Buck => currency.Symbol,
            _ => string.Empty
        };
    }


    /// <summary>
    /// A null state renders a grey badge holding noDiscountLable. With the default empty label,
    /// that badge has no text. A non-null state goes to the non-nullable overload.
    /// </summary>
    public static MarkupString GetColoredDiscountState(this DiscountState? state, string noDiscountLable = "")
    {
        if (state == null)
            return new MarkupString($"<span class='badge text-bg-secondary'>{noDiscountLable}</span>");

        return GetColoredDiscountState(state.Value);
    }


    /// <summary>
    /// Badge color by state: Expired and Disabled are red, Active is green, NotStarted is yellow,
    /// and any other value is grey. The text comes from GetEnumDisplayName.
    /// </summary>
    public static MarkupString GetColoredDiscountState(this DiscountState state)
    {
        return state switch
        {
            DiscountState.Expired => new MarkupString($"<span class='badge text-bg-danger'>{state.GetEnumDisplayName()}</span>"),
            DiscountState.Disabled => new MarkupString($"<span class='badge text-bg-danger'>{state.GetEnumDisplayName()}</span>"),
            DiscountState.Active => new MarkupString($"<span class='badge text-bg-success'>{state.GetEnumDisplayName()}</span>"),
            DiscountState.NotStarted => new MarkupString($"<span class='badge text-bg-warning'>{state.GetEnumDisplayName()}</span>"),
            _ => new MarkupString($"<span class='badge text-bg-secondary'>{state.GetEnumDisplayName()}</span>")
        };
    }


    /// <summary>
    /// Enable gives a green badge, Disable a red one, and any other value a grey one, each labeled
    /// with the enum display name.
    /// </summary>
    public static MarkupString GetColoredPlanStatus(this PlanStatus status)
    {
        return status switch
        {
            PlanStatus.Enable => new MarkupString($"<span class='badge text-bg-success'>{status.GetEnumDisplayName()}</span>"),
            PlanStatus.Disable => new MarkupString($"<span class='badge text-bg-danger'>{status.GetEnumDisplayName()}</span>"),
            _ => new MarkupString($"<span class='badge text-bg-secondary'>{status.GetEnumDisplayName()}</span>")
        };
    }


    /// <summary>
    /// Fixed sample list of five features. Three are marked available with a check icon and two
    /// unavailable with an x icon. The interpolated verbatim string has no holes, and its quotes
    /// are doubled.
    /// </summary>
    internal static string GetDefaultPlanFeaturesTemplate()
    {
        return @$"
                    <div class=""cb-pricing-features"">
                        <ul class=""cb-features-list"">
                            <li class=""cb-feature-item"">
                                <span class=""cb-feature-text"">Essential Features</span>
                                <span class=""cb-feature-icon cb-available""><i class=""bi bi-check-circle""></i></span>
                            </li>
                            <li class=""cb-feature-item"">
                                <span class=""cb-feature-text"">24/7 Support</span>
                                <span class=""cb-feature-icon cb-available""><i class=""bi bi-check-circle""></i></span>
                            </li>
                            <li class=""cb-feature-item"">
                                <span class=""cb-feature-text"">Advanced Analytics</span>
                                <span class=""cb-feature-icon cb-unavailable""><i class=""bi bi-x-circle""></i></span>
                            </li>
                            <li class=""cb-feature-item"">
                                <span class=""cb-feature-text"">Premium Templates</span>
                                <span class=""cb-feature-icon cb-unavailable""><i class=""bi bi-x-circle""></i></span>
                            </li>
                            <li class=""cb-feature-item"">
                                <span class=""cb-feature-text"">API Access</span>
                                <span class=""cb-feature-icon cb-available""><i class=""bi bi-check-circle""></i></span>
                            </li>
                        </ul>
                    </div>";
    }
}
