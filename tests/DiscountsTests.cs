/*
 * Exercises the discounts page: creating a discount in its dialog, filtering the list by name,
 * type and state, and paging. It also covers the overview dialog, which shows the state and a link
 * to the plans using the discount. Discounts are seeded through IDiscountService before
 * RenderPage, and each row is read back by column index.
 */
using Bunit;
using SeldeLia.DevKit.Contracts.Domain;
using SeldeLia.DevKit.Pricing.Domain.Discounts;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Services.Categories;
using SeldeLia.DevKit.Pricing.Services.Discounts;
using SeldeLia.DevKit.Pricing.Services.Plans;
using Xunit;
using DiscountsPage = SeldeLia.DevKit.Pricing.UI.Pages.Discounts.Index;

namespace Tests;

public class DiscountsTests : PricingTestContext
{
    /// <summary>
    /// Seeds an enabled percentage discount with a first-cycle value of 10, starting yesterday and
    /// ending in ten days, so the page reports it as Active. It returns the new id taken from the
    /// result.
    /// </summary>
    private async Task<string> AddDiscount(string name, DiscountType type = DiscountType.Percentage, DiscountStatus status = DiscountStatus.Enable) =>
        (await Service<IDiscountService>().CreateDiscount(new CreateDiscountDto
        {
            Name = name, Type = type, Status = status, FirstCycleValue = 10,
            StartDateTime = DateTime.Today.AddDays(-1), EndDateTime = DateTime.Today.AddDays(10)
        })).Value!;

    /// <summary>
    /// The third cell of each body row holds the discount name.
    /// </summary>
    private static IReadOnlyList<string> Names(IRenderedComponent<Bunit.Rendering.ContainerFragment> cut) =>
        cut.FindAll("tbody tr").Select(row => row.Children[2].TextContent).ToList();

    [Fact]
    public void Created_in_the_dialog_and_listed()
    {
        var cut = RenderPage<DiscountsPage>();

        cut.Find("a.btn-success").Click();
        cut.FindAll(".modal input")[0].Change("Spring");
        // Inputs 0, 1, 3 and 4 are the name, the value, and the start and end dates; input 2 keeps
        // its default. Dates go in as yyyy-MM-dd, the format of an HTML date input.
        cut.FindAll(".modal input")[1].Change("15");
        cut.FindAll(".modal input")[3].Change(DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
        cut.FindAll(".modal input")[4].Change(DateTime.Today.AddDays(5).ToString("yyyy-MM-dd"));
        cut.Find(".modal form").Submit();

        Assert.Empty(cut.FindAll(".modal"));
        var row = cut.Find("tbody tr");
        Assert.Equal("Spring", row.Children[2].TextContent);
        // A percentage discount shows its value followed by a space and the percent sign. The
        // state is Active because today lies between yesterday and five days ahead.
        Assert.Equal("15 %", row.Children[4].TextContent);
        Assert.Equal("Active", row.Children[6].TextContent);
    }

    [Fact]
    public async Task Found_by_name_type_and_state_and_paged()
    {
        await AddDiscount("Spring sale");
        await AddDiscount("Winter sale", DiscountType.Buck, DiscountStatus.Disable);
        for (var i = 0; i < 9; i++)
            await AddDiscount($"Filler {i}");
        var cut = RenderPage<DiscountsPage>();
        // Eleven discounts give ten rows on the first page, and the second page button shows the
        // one left over.
        Assert.Equal(10, Names(cut).Count);

        cut.Find(".pagination li:nth-child(2) button").Click();
        Assert.Single(Names(cut));

        // Lower-case "spring" matches "Spring sale", so the name search ignores case.
        cut.Find("form input").Change("spring");
        cut.Find("form").Submit();
        Assert.Equal(["Spring sale"], Names(cut));

        // The search text is cleared first, or the type filter would combine with the old name
        // search. The first select filters by type.
        cut.Find("form input").Change("");
        cut.FindAll("form select")[0].Change(nameof(DiscountType.Buck));
        cut.Find("form").Submit();
        Assert.Equal(["Winter sale"], Names(cut));

        // The type goes back to its empty option before a state is chosen. Winter sale was created
        // with status Disable and is listed under the Disabled state.
        cut.FindAll("form select")[0].Change("");
        cut.FindAll("form select")[1].Change(nameof(DiscountState.Disabled));
        cut.Find("form").Submit();
        Assert.Equal(["Winter sale"], Names(cut));
    }

    [Fact]
    public async Task A_row_opens_the_overview_with_state_and_plans_count_and_saves_the_update()
    {
        var discountId = await AddDiscount("Spring");
        var categoryId = (await Service<IPlanCategoryService>().CreateCategory(new CreatePlanCategoryDto { DisplayName = "Web", SystemName = "web" })).Value!;
        await Service<IPlanService>().CreatePlan(new CreatePlanDto { DisplayName = "Pro", SystemName = "pro", CategoryId = categoryId, DiscountId = discountId });
        var cut = RenderPage<DiscountsPage>();

        cut.Find("tbody tr").Click();
        var overview = cut.Find(".modal .detail-card").TextContent;
        Assert.Contains("Active", overview);
        // The third link of the overview points to the plans page filtered by this discount. Its
        // text is the number of plans using the discount, here the one plan created above.
        Assert.Equal("/pricing/plans/" + discountId, cut.FindAll(".modal .detail-card a")[2].GetAttribute("href"));
        Assert.Equal("1", cut.FindAll(".modal .detail-card a")[2].TextContent);

        cut.FindAll(".modal input")[0].Change("Spring plus");
        cut.Find(".modal form").Submit();

        Assert.Empty(cut.FindAll(".modal"));
        // The list is reloaded after the update and shows only the new name.
        Assert.Equal(["Spring plus"], Names(cut));
    }
}
