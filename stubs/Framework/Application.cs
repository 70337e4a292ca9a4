// Stand-in for the SeldeLia.DevKit application and infrastructure libraries (outside code that cannot
// be had): handler registration, the current user and the licence check.
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;

namespace SeldeLia.DevKit.Application.Extensions
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>Plain stand-in: the module declares no handlers.</summary>
        public static IServiceCollection RegisterHandlers(this IServiceCollection services, Type assemblyMarker) => services;
    }
}

namespace SeldeLia.DevKit.Application.Srvices
{
    public interface ICurrentUser
    {
        bool HasPermission(string permission);
    }

    /// <summary>Answers from the "Permission" claims of the signed-in user.</summary>
    public class CurrentUser(AuthenticationStateProvider authenticationStateProvider) : ICurrentUser
    {
        public const string PermissionClaimType = "Permission";

        public bool HasPermission(string permission)
        {
            var state = authenticationStateProvider.GetAuthenticationStateAsync();
            return state.IsCompletedSuccessfully && state.Result.User.HasClaim(PermissionClaimType, permission);
        }
    }
}

namespace SeldeLia.DevKit.Infrastructure.Services.LicenseValidator
{
    /// <summary>
    /// Stand-in for the licence server: it always refuses, and nothing makes it pass.
    /// </summary>
    public static class LicenseValidatorService
    {
        public static bool ValidateLicense(IServiceCollection services, int productId, string moduleName)
        {
            Console.Error.WriteLine($"Licence for {moduleName} refused: no licence server is available.");
            return false;
        }
    }
}
