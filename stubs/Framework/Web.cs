// Stand-in for the SeldeLia.DevKit web libraries (outside code that cannot be had): module
// registration, result extensions, the message service, sign-in and localization settings.
using System.Globalization;
using System.Reflection;
using Blazored.Modal;
using Blazored.Toast.Services;
using Microsoft.Extensions.DependencyInjection;
using SeldeLia.DevKit.Contracts.Results;
using SeldeLia.DevKit.Web.Blazor.Server.Services;

namespace SeldeLia.DevKit.Web.Blazor.Server.Extensions
{
    /// <summary>A UI module's assembly, recorded for the host's router and endpoints.</summary>
    public record UIModule(Assembly Assembly);

    public static class ServiceCollectionExtensions
    {
        /// <summary>Plain stand-in: the module's components are compiled in, no files to provide.</summary>
        public static IServiceCollection AddRazorFileProvider(this IServiceCollection services, string assemblyLocation) => services;

        public static IServiceCollection RegisterUIModule(this IServiceCollection services, Assembly assembly) =>
            services.AddSingleton(new UIModule(assembly));
    }

    /// <summary>Fluent steps after a service call: toast, then publish, then close, the last two on success only.</summary>
    public static class ResultExtensions
    {
        public static Result ShowToast(this Result result, IToastService toastService)
        {
            if (result.IsSuccess)
                toastService.ShowSuccess(string.Join(" ", result.Messages));
            else
                toastService.ShowError(string.Join(" ", result.Messages));
            return result;
        }

        public static Result ShowErrorToast(this Result result, IToastService toastService)
        {
            if (!result.IsSuccess)
                toastService.ShowError(string.Join(" ", result.Messages));
            return result;
        }

        public static Result PublishMessage(this Result result, MessageService messageService, string key, string value = "")
        {
            if (result.IsSuccess)
                messageService.Publish(key, value);
            return result;
        }

        public static Result CloseModal(this Result result, BlazoredModalInstance? modalInstance)
        {
            if (result.IsSuccess)
                modalInstance?.Close();
            return result;
        }
    }
}

namespace SeldeLia.DevKit.Web.Blazor.Server.Services
{
    /// <summary>Tells the pages of one circuit that something changed; they reload on any non-blank key.</summary>
    public class MessageService
    {
        public event Action<string>? OnMessage;

        public void Publish(string key, string value = "") => OnMessage?.Invoke(key);
    }
}

namespace SeldeLia.DevKit.Web.Blazor.Server.CookieAuthentication
{
    /// <summary>Sign-in stand-in: the module injects it and calls none of its members.</summary>
    public interface ICookieAuthenticationService;

    public class CookieAuthenticationService : ICookieAuthenticationService;
}

namespace SeldeLia.DevKit.Web.Localization
{
    public class LocalizationSettings
    {
        /// <summary>"Rtl" or "Ltr", from the current UI culture.</summary>
        public string GetCurrentLanguageDirection() =>
            CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? "Rtl" : "Ltr";
    }
}
