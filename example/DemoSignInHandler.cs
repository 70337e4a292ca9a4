// Sign-in stand-in, not real authentication: it signs every visitor in as the one demo user of
// appsettings.json (section "DemoUser": Name, and Permissions, each one a "Permission" claim).
using System.Security.Claims;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Options;
using SeldeLia.DevKit.Application.Srvices;

namespace Example;

public class DemoSignInHandler(
    IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder, IConfiguration configuration)
    : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
{
    public const string SchemeName = "Demo";

    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        var demoUser = configuration.GetSection("DemoUser");
        var claims = new List<Claim> { new(ClaimTypes.Name, demoUser["Name"] ?? "Demo") };
        foreach (var permission in demoUser.GetSection("Permissions").Get<string[]>() ?? [])
            claims.Add(new Claim(CurrentUser.PermissionClaimType, permission));

        var principal = new ClaimsPrincipal(new ClaimsIdentity(claims, SchemeName));
        return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(principal, SchemeName)));
    }
}
