/*
 * Drives the plan categories page through bUnit as a user would: it opens the create or update
 * dialog, fills its inputs, submits the form and checks both the rendered table and what
 * IPlanCategoryService returns. The tests cover a create followed by an update, required-field
 * validation, a duplicate system name, and the subscription type field that standalone categories
 * hide. A category seeded through the service before RenderPage shows up in the table, so the page
 * and the assertions read the same store.
 */
using Bunit;
using SeldeLia.DevKit.Pricing.Domain.Categories;
using SeldeLia.DevKit.Pricing.Dtos;
using SeldeLia.DevKit.Pricing.Services.Categories;
using Xunit;
using CategoriesPage = SeldeLia.DevKit.Pricing.UI.Pages.Categories.Index;

namespace Tests;

public class CategoriesTests : PricingTestContext
{
    [Fact]
    public async Task Created_in_the_dialog_then_updated_from_its_row()
    {
        var cut = RenderPage<CategoriesPage>();

        // The green button opens the create dialog. Its first input takes the display name and its
        // second the system name, as the validation test below confirms by leaving the first one
        // empty.
        cut.Find("a.btn-success").Click();
        cut.FindAll(".modal input")[0].Change("Basic");
        cut.FindAll(".modal input")[1].Change("basic");
        cut.Find(".modal form").Submit();

        // The dialog closing is the sign that the save went through; on a failed save it stays
        // open, as the duplicate-name test shows.
        Assert.Empty(cut.FindAll(".modal"));
        Assert.Contains("Basic", cut.Find("tbody").TextContent);

        // Clicking the first table row opens the update dialog already filled in. Its first input
        // is the display name, so Find without an index reaches it.
        cut.Find("tbody tr").Click();
        Assert.Equal("Basic", cut.Find(".modal input").GetAttribute("value"));
        cut.Find(".modal input").Change("Basic plus");
        cut.Find(".modal form").Submit();

        Assert.Empty(cut.FindAll(".modal"));
        Assert.Contains("Basic plus", cut.Find("tbody").TextContent);
        // Assert.Single proves that the update changed the existing category rather than adding a
        // second one.
        var stored = Assert.Single((await Service<IPlanCategoryService>().GetCategories()).Value!);
        Assert.Equal("Basic plus", stored.DisplayName);
    }

    [Fact]
    public async Task An_empty_display_name_is_stopped_and_nothing_is_saved()
    {
        var cut = RenderPage<CategoriesPage>();

        cut.Find("a.btn-success").Click();
        cut.FindAll(".modal input")[1].Change("basic");
        cut.Find(".modal form").Submit();

        // The validation message appears inside the form and the service still holds no category,
        // so an invalid form is never sent.
        Assert.Contains("required", cut.Find(".modal form").TextContent);
        Assert.Empty((await Service<IPlanCategoryService>().GetCategories()).Value!);
    }

    [Fact]
    public async Task A_taken_system_name_shows_the_error_toast_and_keeps_the_dialog_open()
    {
        // Seeding "basic" before rendering makes the system name typed below a duplicate.
        await Service<IPlanCategoryService>().CreateCategory(new CreatePlanCategoryDto { DisplayName = "Basic", SystemName = "basic" });
        var cut = RenderPage<CategoriesPage>();

        cut.Find("a.btn-success").Click();
        cut.FindAll(".modal input")[0].Change("Other");
        cut.FindAll(".modal input")[1].Change("basic");
        cut.Find(".modal form").Submit();

        Assert.Contains("already taken", cut.Find(".blazored-toast").TextContent);
        // Exactly one dialog is still open, so the user keeps the typed values after the error.
        Assert.Single(cut.FindAll(".modal"));
    }

    [Fact]
    public void The_create_dialog_hides_the_subscription_type_for_standalone_categories_only()
    {
        var cut = RenderPage<CategoriesPage>();

        cut.Find("a.btn-success").Click();
        // The subscription type field is the parent of the dialog's second select. It is shown for
        // the default type, hidden with d-none for Standalone, and shown again for Product.
        Assert.DoesNotContain("d-none", SubscriptionField().ClassList);
        cut.Find(".modal select").Change(PlanCategoryType.Standalone.ToString());
        Assert.Contains("d-none", SubscriptionField().ClassList);
        cut.Find(".modal select").Change(PlanCategoryType.Product.ToString());
        Assert.DoesNotContain("d-none", SubscriptionField().ClassList);

        // A local function, so each assertion looks the element up again after Change re-renders
        // the dialog.
        AngleSharp.Dom.IElement SubscriptionField() => cut.FindAll(".modal select")[1].ParentElement!;
    }

    [Theory]
    [InlineData(PlanCategoryType.Product, false)]
    [InlineData(PlanCategoryType.Standalone, true)]
    public async Task The_update_dialog_hides_the_subscription_type_for_standalone_categories_only(PlanCategoryType type, bool hidden)
    {
        // The update dialog starts from the stored type, and switching to the other type flips the
        // expected visibility. For example, a Standalone category starts hidden and shows the
        // field once Product is chosen.
        await Service<IPlanCategoryService>().CreateCategory(new CreatePlanCategoryDto { DisplayName = "Basic", SystemName = "basic", CategoryType = type });
        var cut = RenderPage<CategoriesPage>();

        cut.Find("tbody tr").Click();
        Assert.Equal(hidden, SubscriptionField().ClassList.Contains("d-none"));

        cut.Find(".modal select").Change((type == PlanCategoryType.Product ? PlanCategoryType.Standalone : PlanCategoryType.Product).ToString());
        Assert.Equal(!hidden, SubscriptionField().ClassList.Contains("d-none"));

        AngleSharp.Dom.IElement SubscriptionField() => cut.FindAll(".modal select")[1].ParentElement!;
    }
}
