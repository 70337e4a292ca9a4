/*
 * Builds and runs a Blazor Server host for the pricing UI module. It registers the toast and modal
 * services, the host services the module's components inject, and the Demo scheme as the default
 * authentication, with one claim-based policy per permission name. After Build, requests pass
 * through static files, localization, authentication, authorization, antiforgery and the module's
 * middleware. The components are then mapped, with the assembly of each registered UIModule added.
 */
using Blazored.Modal;
using Blazored.Toast;
using Example;
using Example.Components;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.FileProviders;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Contracts.Models;
using SeldeLia.DevKit.Contracts.Services;
using SeldeLia.DevKit.Pricing.UI;
using SeldeLia.DevKit.Web.Blazor.Server.CookieAuthentication;
using SeldeLia.DevKit.Web.Blazor.Server.Extensions;
using SeldeLia.DevKit.Web.Blazor.Server.Services;
using SeldeLia.DevKit.Web.Localization;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddLocalization();
builder.Services.AddBlazoredToast();
builder.Services.AddModal();

// The host services the module's components inject.
builder.Services.AddScoped<MessageService>();
builder.Services.AddScoped<ICurrentUser, CurrentUser>();
builder.Services.AddSingleton<ISettingAccessorService, SettingAccessorService>();
// Bound once at startup. A missing section gives a default-constructed instance rather than null,
// so injecting ApplicationSettings always yields an object.
builder.Services.AddSingleton(builder.Configuration.GetSection("ApplicationSettings").Get<ApplicationSettings>() ?? new());
builder.Services.AddSingleton<LocalizationSettings>();
builder.Services.AddScoped<ICookieAuthenticationService, CookieAuthenticationService>();

// Demo is the default scheme, so every request is authenticated by DemoSignInHandler and no
// sign-in step is needed.
builder.Services.AddAuthentication(DemoSignInHandler.SchemeName)
    .AddScheme<AuthenticationSchemeOptions, DemoSignInHandler>(DemoSignInHandler.SchemeName, null);
builder.Services.AddAuthorization(options =>
{
    // Each name becomes a policy of the same name that needs a "Permission" claim with exactly
    // that value. For example, policy "Plans" passes only if DemoUser:Permissions lists "Plans".
    foreach (var permission in new[] { "PlanCategories", "Discounts", "Plans", "Demo" })
        options.AddPolicy(permission, policy => policy.RequireClaim(CurrentUser.PermissionClaimType, permission));
});
builder.Services.AddCascadingAuthenticationState();

builder.AddPricingUIModule();

var app = builder.Build();

app.MapStaticAssets();
// A request for /lib/a/b.js is served from node_modules/a/b.js under the content root.
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.Combine(app.Environment.ContentRootPath, "node_modules")),
    RequestPath = "/lib"
});
// en-US is the default and only supported culture, so every request runs in en-US.
app.UseRequestLocalization("en-US");
// Authentication must run before authorization, so the policies see the Demo user, and antiforgery
// must come after both.
app.UseAuthentication();
app.UseAuthorization();
app.UseAntiforgery();

app.UsePricingUIModule();

app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(app.Services.GetServices<UIModule>().Select(module => module.Assembly).ToArray());

app.Run();
