/*
 * Renders PricingLayout around a one-paragraph body and checks that the paragraph sits in the
 * content area and that the app name comes from the context's settings.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using SeldeLia.DevKit.Pricing.UI.Pages.Shared;
using Xunit;

namespace Tests;

public class PricingLayoutTests : PricingTestContext
{
    [Fact]
    public void The_page_body_shows_once_the_splash_has_started()
    {
        var cut = Render<PricingLayout>(parameters => parameters.Add(layout => layout.Body, (RenderFragment)(b => b.AddMarkupContent(0, "<p id='page'>Plans</p>"))));

        Assert.Equal("Plans", cut.Find(".simple-content-area #page").TextContent);
        Assert.Equal("Pricing Host", cut.Find(".simple-app-name").TextContent);
    }
}
