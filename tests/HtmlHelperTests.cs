/*
 * Checks the static helpers that turn prices, discount types, discount states and plan statuses
 * into HTML snippets or unit text. The culture is fixed to en-US and the currency to dollars with
 * two decimal digits, so amounts format as $100.00.
 */
using System.Globalization;
using SeldeLia.DevKit.Contracts.Dtos.Settings;
using SeldeLia.DevKit.Pricing.Domain.Discounts;
using SeldeLia.DevKit.Pricing.Domain.Plans;
using SeldeLia.DevKit.Pricing.UI.Helpers;
using Xunit;

namespace Tests;

public class HtmlHelperTests
{
    private static readonly GetCurrencyDto Dollar = new() { Code = "USD", Symbol = "$", DecimalDigits = 2 };

    /// <summary>
    /// xUnit builds a new instance for every test, so each test runs with en-US formatting.
    /// </summary>
    public HtmlHelperTests() => CultureInfo.CurrentCulture = new CultureInfo("en-US");

    /// <summary>
    /// With no price the result is empty. A zero price gives Free whatever the discounted value.
    /// 100 against 80 strikes out $100.00 before $80.00 and the code, while equal prices show a
    /// single price. The values are doubles because attributes cannot hold decimals, and they are
    /// cast back below.
    /// </summary>
    [Theory]
    [InlineData(null, null, "")]
    [InlineData(0.0, 5.0, "<span class='text-success'>Free</span>")]
    [InlineData(100.0, 80.0, "<span class='text-danger text-decoration-line-through m-1'>$100.00</span><span class='text-success'>$80.00</span><span class='text-dark f-xs m-1'>USD</span>")]
    [InlineData(100.0, 100.0, "<span class='text-success'>$100.00</span><span class='text-dark f-xs m-1'>USD</span>")]
    public void Prices_show_free_struck_out_or_plain(double? price, double? discounted, string html)
    {
        Assert.Equal(html, ((decimal?)price).GetColoredPrice((decimal?)discounted, Dollar).Value);
    }

    [Fact]
    public void The_pricing_page_price_takes_its_classes_from_the_arguments()
    {
        // The trailing arguments are the free text and then the classes for the code, the new
        // price and the old price. A zero price yields only the free text, in the new-price class.
        Assert.Equal("<span class='old'>$10.00</span><span class='new'>$8.00</span><span class='code'>USD</span>",
            ((decimal?)10).GetColoredPriceToDisplayInPricingPage(8, Dollar, "Free", "code", "new", "old").Value);
        Assert.Equal("<span class='new'>Gratis</span>",
            ((decimal?)0).GetColoredPriceToDisplayInPricingPage(8, Dollar, "Gratis", "code", "new", "old").Value);
    }

    [Fact]
    public void Units_and_badges_follow_type_state_and_status()
    {
        // Percentage gives the percent sign and Buck gives the currency symbol.
        Assert.Equal("%", DiscountType.Percentage.GetDiscountUnit(Dollar));
        Assert.Equal("$", DiscountType.Buck.GetDiscountUnit(Dollar));

        // A null state falls back to the given text in a secondary badge.
        Assert.Equal("<span class='badge text-bg-secondary'>None</span>", ((DiscountState?)null).GetColoredDiscountState("None").Value);
        Assert.Equal("<span class='badge text-bg-success'>Active</span>", ((DiscountState?)DiscountState.Active).GetColoredDiscountState("None").Value);
        Assert.Contains("text-bg-warning", DiscountState.NotStarted.GetColoredDiscountState().Value);
        Assert.Contains("text-bg-danger", DiscountState.Expired.GetColoredDiscountState().Value);
        Assert.Contains("text-bg-danger", DiscountState.Disabled.GetColoredDiscountState().Value);

        Assert.Contains("text-bg-success", PlanStatus.Enable.GetColoredPlanStatus().Value);
        Assert.Contains("text-bg-danger", PlanStatus.Disable.GetColoredPlanStatus().Value);
    }
}
