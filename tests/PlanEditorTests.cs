/*
 * Renders the plan create-or-update component on its own to test two behaviours: how new attribute
 * keys are numbered, and how the chosen category's type drives the billing fields. Categories are
 * seeded through IPlanCategoryService before the component is rendered.
 */
using Bunit;
using SeldeLia.DevKit.Contracts.Domain;
using SeldeLia.DevKit.Pricing.Domain.Categories;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Services.Categories;
using SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components;
using Xunit;

namespace Tests;

public class PlanEditorTests : PricingTestContext
{
    /// <summary>
    /// Reads the key input of each attribute item and sorts the values, so the assertions don't
    /// depend on item order.
    /// </summary>
    private IReadOnlyList<string> Keys(IRenderedComponent<CreateOrUpdatePlan> cut) =>
        cut.FindAll(".attribute-item").Select(item => item.QuerySelector("input")!.GetAttribute("value")!).Order().ToList();

    [Fact]
    public void Attribute_keys_are_numbered_past_the_taken_ones_and_a_blank_or_taken_key_is_ignored()
    {
        // Three clicks add Attribute1 to Attribute3. After Attribute2 is deleted, the next click
        // gives Attribute4 rather than reusing Attribute2, because numbering goes past the keys
        // still present.
        var cut = Render<CreateOrUpdatePlan>();
        for (var i = 0; i < 3; i++)
            cut.Find(".attributes-container > button").Click();
        cut.Find(".attribute-item:has(input[value='Attribute2']) .delete-btn").Click();
        Assert.Equal(["Attribute1", "Attribute3"], Keys(cut));

        cut.Find(".attributes-container > button").Click();
        Assert.Equal(["Attribute1", "Attribute3", "Attribute4"], Keys(cut));

        // Renaming Attribute1 to a blank key, or to the taken Attribute3, leaves it as Attribute1;
        // finding it again by that value proves this. The unique key "seats" then replaces it.
        cut.Find("input[value='Attribute1']").Change(" ");
        cut.Find("input[value='Attribute1']").Change("Attribute3");
        Assert.Equal(["Attribute1", "Attribute3", "Attribute4"], Keys(cut));

        cut.Find("input[value='Attribute1']").Change("seats");
        Assert.Equal(["Attribute3", "Attribute4", "seats"], Keys(cut));
    }

    [Fact]
    public async Task A_standalone_category_forces_one_time_billing_and_hides_the_cycle_and_recurring_fields()
    {
        var categories = Service<IPlanCategoryService>();
        var product = (await categories.CreateCategory(new CreatePlanCategoryDto { DisplayName = "Web", SystemName = "web", CategoryType = PlanCategoryType.Product })).Value!;
        var standalone = (await categories.CreateCategory(new CreatePlanCategoryDto { DisplayName = "Book", SystemName = "book", CategoryType = PlanCategoryType.Standalone })).Value!;
        var cut = Render<CreateOrUpdatePlan>();
        // A field counts as hidden when its parent carries d-none.
        bool Hidden(string selector) => cut.Find(selector).ParentElement!.ClassList.Contains("d-none");

        // The first select picks the category and the third the billing cycle. Monthly is chosen
        // first so that the later switch to a standalone category visibly forces OneTime.
        cut.FindAll("select")[0].Change(product);
        cut.FindAll("select")[2].Change(nameof(BillingCycle.Monthly));
        Assert.False(Hidden("select[name='Input.BillingCycle']"));
        Assert.False(Hidden("input[name='Input.RecurringPrice']"));

        cut.FindAll("select")[0].Change(standalone);
        Assert.True(Hidden("select[name='Input.BillingCycle']"));
        Assert.True(Hidden("input[name='Input.RecurringPrice']"));
        Assert.Equal(nameof(BillingCycle.OneTime), cut.Find("select[name='Input.BillingCycle']").GetAttribute("value"));
    }
}
