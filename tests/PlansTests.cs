/*
 * Covers the plans admin page and the customer pages built on plans. These are the list with its
 * dialog, search and paging, the list filtered by one discount, the order page for a category, the
 * demo page and the upgrade page. Categories, plans and discounts are seeded through their
 * services by the helpers below, and results are read from table cells or card titles.
 */
using Bunit;
using Bunit.Rendering;
using SeldeLia.DevKit.Contracts.Domain;
using SeldeLia.DevKit.Pricing.Domain.Categories;
using SeldeLia.DevKit.Pricing.Domain.Discounts;
using SeldeLia.DevKit.Pricing.Domain.Plans;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Services.Categories;
using SeldeLia.DevKit.Pricing.Services.Discounts;
using SeldeLia.DevKit.Pricing.Services.Plans;
using SeldeLia.DevKit.Pricing.UI.Pages.Plans;
using Xunit;
using PlansPage = SeldeLia.DevKit.Pricing.UI.Pages.Plans.Index;

namespace Tests;

public class PlansTests : PricingTestContext
{
    /// <summary>
    /// The display name is the system name in capitals, so "web" becomes "WEB".
    /// </summary>
    private async Task<string> AddCategory(string systemName, PlanCategoryType type = PlanCategoryType.Product) =>
        (await Service<IPlanCategoryService>().CreateCategory(new CreatePlanCategoryDto { DisplayName = systemName.ToUpper(), SystemName = systemName, CategoryType = type })).Value!;

    /// <summary>
    /// Seeds a monthly plan whose one-time and recurring prices both equal the given price; the
    /// system name is the lower-cased display name.
    /// </summary>
    private async Task<string> AddPlan(string name, string categoryId, int level = 1, decimal price = 10, string? discountId = null, PlanStatus status = PlanStatus.Enable) =>
        (await Service<IPlanService>().CreatePlan(new CreatePlanDto
        {
            DisplayName = name, SystemName = name.ToLower(), CategoryId = categoryId, Level = level, Status = status,
            BillingCycle = BillingCycle.Monthly, OneTimePrice = price, RecurringPrice = price, DiscountId = discountId
        })).Value!;

    /// <summary>
    /// An enabled percentage discount with the same value for the first and later cycles, running
    /// from yesterday to ten days ahead so it is active today.
    /// </summary>
    private async Task<string> AddActiveDiscount(string name, decimal percent) =>
        (await Service<IDiscountService>().CreateDiscount(new CreateDiscountDto
        {
            Name = name, Type = DiscountType.Percentage, FirstCycleValue = percent, SubsequentCycleValue = percent,
            StartDateTime = DateTime.Today.AddDays(-1), EndDateTime = DateTime.Today.AddDays(10)
        })).Value!;

    private static IReadOnlyList<string> Names(IRenderedComponent<ContainerFragment> cut) =>
        cut.FindAll("tbody tr").Select(row => row.Children[2].TextContent).ToList();

    private static IReadOnlyList<string> Cards(IRenderedComponent<ContainerFragment> cut) =>
        cut.FindAll(".card h3").Select(title => title.TextContent).ToList();

    [Fact]
    public async Task Created_in_the_dialog_found_paged_and_updated()
    {
        var categoryId = await AddCategory("web");
        // Ten fillers, so the plan added in the dialog makes eleven and one must fall onto page
        // two.
        for (var i = 1; i <= 10; i++)
            await AddPlan($"Filler{i}", categoryId);
        var cut = RenderPage<PlansPage>();

        cut.Find("a.btn-success").Click();
        // Inputs 0, 1 and 3 are the display name, system name and price; selects 0 and 2 are the
        // category and billing cycle.
        cut.FindAll(".modal input")[0].Change("Gold");
        cut.FindAll(".modal select")[0].Change(categoryId);
        cut.FindAll(".modal input")[1].Change("gold");
        cut.FindAll(".modal select")[2].Change(nameof(BillingCycle.Yearly));
        cut.FindAll(".modal input")[3].Change("99");
        cut.Find(".modal form").Submit();

        Assert.Empty(cut.FindAll(".modal"));
        // The newest plan heads the list, so Filler1, the oldest, is the one pushed onto page two.
        Assert.Equal("Gold", Names(cut)[0]);
        Assert.Equal("Yearly", cut.Find("tbody tr").Children[4].TextContent);
        Assert.Contains("$99.00", cut.Find("tbody tr").Children[6].TextContent);

        cut.Find(".pagination li:nth-child(2) button").Click();
        Assert.Equal(["Filler1"], Names(cut));

        cut.Find("form input").Change("gol");
        cut.Find("form").Submit();
        Assert.Equal(["Gold"], Names(cut));

        cut.Find("tbody tr").Click();
        Assert.Equal("Gold", cut.Find(".modal input[name='Input.DisplayName']").GetAttribute("value"));
        cut.Find(".modal input[name='Input.DisplayName']").Change("Gold plus");
        cut.Find(".modal form").Submit();

        Assert.Empty(cut.FindAll(".modal"));
        Assert.Equal(["Gold plus"], Names(cut));
    }

    [Fact]
    public async Task The_plans_of_a_discount_are_listed_under_its_name()
    {
        var categoryId = await AddCategory("web");
        var discountId = await AddActiveDiscount("Spring <sale>", 20);
        await AddPlan("Basic", categoryId);
        await AddPlan("Pro", categoryId, discountId: discountId);

        var cut = Render<PlansPage>(parameters => parameters.Add(page => page.DiscountId, discountId));

        // The discount name is HTML-encoded inside the strong tag, so "<sale>" shows as text. Only
        // the plan using the discount is listed, and its tenth column shows the discount state.
        Assert.Equal("Plans with the discount <strong>Spring &lt;sale&gt;</strong>", cut.Find(".alert-primary").InnerHtml);
        Assert.Equal(["Pro"], cut.FindAll("tbody tr").Select(row => row.Children[2].TextContent));
        Assert.Contains("Active", cut.Find("tbody tr").Children[9].TextContent);

        // An empty DiscountId drops the filter, removing the banner and listing both plans.
        cut.Render(parameters => parameters.Add(page => page.DiscountId, ""));
        Assert.Empty(cut.FindAll(".alert-primary"));
        Assert.Equal(2, cut.FindAll("tbody tr").Count);
    }

    [Fact]
    public async Task The_order_page_shows_the_enabled_plans_of_the_category_with_the_discounted_price()
    {
        var web = await AddCategory("web");
        var discountId = await AddActiveDiscount("Spring", 20);
        await AddPlan("Pro", web, level: 2, price: 100, discountId: discountId);
        await AddPlan("Basic", web, level: 1);
        await AddPlan("Hidden", web, status: PlanStatus.Disable);
        await AddPlan("App", await AddCategory("app"));

        // Only enabled plans of "web" appear, ordered by level: Basic (level 1) comes before Pro
        // (level 2) even though Pro was created first. Hidden is disabled and App belongs to
        // another category.
        var cut = RenderPage<Order>((nameof(Order.CategorySystemName), "web"));

        Assert.Equal(["Basic", "Pro"], Cards(cut));
        var proPrice = cut.FindAll(".card")[1].QuerySelector(".text-decoration-line-through")!;
        // Pro costs 100 with a 20 percent discount, so 100 × 0.8 = 80 is shown after the
        // struck-out $100.00.
        Assert.Equal("$100.00", proPrice.TextContent);
        Assert.Equal("$80.00", proPrice.NextElementSibling!.TextContent);
        // Only the first 15 characters of the link, the order path, are compared.
        Assert.Equal("/payment/order/", cut.Find(".card a").GetAttribute("href")![..15]);

        // The demo page lists enabled plans from every category, level 1 before level 2, and still
        // leaves Hidden out.
        Assert.Equal(["Basic", "App", "Pro"], Cards(RenderPage<Demo>()));
    }

    [Fact]
    public async Task The_upgrade_page_shows_only_the_plans_of_a_higher_level()
    {
        var web = await AddCategory("web");
        await AddPlan("Basic", web, level: 1);
        var current = await AddPlan("Standard", web, level: 2);
        await AddPlan("Peer", web, level: 2);
        await AddPlan("Pro", web, level: 3);

        // With Standard (level 2) as the current plan, Basic at level 1 and Peer at the same level
        // are excluded, leaving only Pro at level 3.
        var cut = RenderPage<Upgrade>((nameof(Upgrade.CategorySystemName), "web"), (nameof(Upgrade.PlanId), current));

        Assert.Equal(["Pro"], Cards(cut));
    }
}
