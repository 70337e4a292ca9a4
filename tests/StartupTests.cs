/*
 * Builds a default web application, adds the pricing UI module, and checks that neither the plan
 * service nor UIModule was registered, while the build and UsePricingUIModule still complete
 * without throwing.
 */
using Microsoft.AspNetCore.Builder;
using SeldeLia.DevKit.Pricing.Services.Plans;
using SeldeLia.DevKit.Pricing.UI;
using SeldeLia.DevKit.Web.Blazor.Server.Extensions;
using Xunit;

namespace Tests;

public class StartupTests
{
    [Fact]
    public void The_refused_licence_leaves_the_module_unregistered_and_the_host_running()
    {
        var builder = WebApplication.CreateBuilder();

        builder.AddPricingUIModule();

        Assert.DoesNotContain(builder.Services, d => d.ServiceType == typeof(IPlanService) || d.ServiceType == typeof(UIModule));
        builder.Build().UsePricingUIModule();
    }
}
