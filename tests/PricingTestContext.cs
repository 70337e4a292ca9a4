/*
 * Sets up the container shared by the pricing UI tests: fixed culture, loose JS interop, in-memory
 * currency settings, host and module services, and a signed-in user; RenderPage then renders a
 * page with its parameters.
 */
using System.Globalization;
using System.Reflection;
using System.Security.Claims;
using Blazored.Modal;
using Blazored.Toast;
using Bunit;
using Bunit.Rendering;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SeldeLia.DevKit.Application.Extensions;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Contracts.Models;
using SeldeLia.DevKit.Contracts.Services;
using SeldeLia.DevKit.Pricing.UI;
using SeldeLia.DevKit.Web.Blazor.Server.CookieAuthentication;
using SeldeLia.DevKit.Web.Blazor.Server.Extensions;
using SeldeLia.DevKit.Web.Blazor.Server.Services;
using SeldeLia.DevKit.Web.Localization;

namespace Tests;

/// <summary>
/// The host's services, then what AddPricingUIModule registers after the licence check; the pages
/// render beside the modal container and the toasts, as in the host's layout.
/// </summary>
public abstract class PricingTestContext : BunitContext
{
    protected PricingTestContext()
    {
        // A fixed en-US culture keeps number and currency formatting in rendered markup the same
        // on every machine.
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        // Loose mode makes JavaScript calls without a planned result return defaults instead of
        // failing the test.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // Only the currency code, symbol and decimal digits are supplied, through
        // SettingAccessorService.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Settings:Payment:Currency:Code"] = "USD",
            ["Settings:Payment:Currency:Symbol"] = "$",
            ["Settings:Payment:Currency:DecimalDigits"] = "2"
        }).Build();

        Services.AddLocalization();
        Services.AddBlazoredToast();
        Services.AddModal();
        Services.AddScoped<MessageService>();
        Services.AddScoped<ICurrentUser, CurrentUser>();
        Services.AddSingleton<ISettingAccessorService>(new SettingAccessorService(configuration));
        Services.AddSingleton(new ApplicationSettings { Localized = { Name = "Pricing Host" } });
        Services.AddSingleton<LocalizationSettings>();
        Services.AddScoped<ICookieAuthenticationService, CookieAuthenticationService>();
        // Signs in a user named staff who holds the Changes permission under CurrentUser's
        // permission claim type.
        AddAuthorization().SetAuthorized("staff").SetClaims(new Claim(CurrentUser.PermissionClaimType, "Changes"));

        // Registers handlers tied to the UI Startup type, then the pricing module, a Razor file
        // provider over the UI assembly's location, and that assembly's UI module.
        Services.RegisterHandlers(typeof(Startup));
        SeldeLia.DevKit.Pricing.Startup.AddPricingModule(Services);
        Services.AddRazorFileProvider(typeof(Startup).GetTypeInfo().Assembly.Location);
        Services.RegisterUIModule(typeof(Startup).Assembly);
    }

    /// <summary>
    /// Resolves T from the test's container and throws if T is not registered.
    /// </summary>
    protected T Service<T>() where T : notnull => Services.GetRequiredService<T>();

    /// <summary>The page with the modal container and the toasts beside it.</summary>
    protected IRenderedComponent<ContainerFragment> RenderPage<TPage>(params (string Name, object? Value)[] parameters) where TPage : IComponent =>
        Render(builder =>
        {
            builder.OpenComponent<TPage>(0);
            // Each tuple becomes one parameter on the page; they all share sequence number 1
            // because they come from the same source line.
            foreach (var (name, value) in parameters)
                builder.AddComponentParameter(1, name, value);
            builder.CloseComponent();
            builder.OpenComponent<ModalHost>(2);
            builder.CloseComponent();
            builder.OpenComponent<BlazoredToasts>(3);
            builder.CloseComponent();
        });
}
