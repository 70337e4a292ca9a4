/*
 * Extension methods that plug the pricing UI module into a host. AddPricingUIModule runs while
 * services are being registered and UsePricingUIModule runs on the built application.
 */
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using SeldeLia.DevKit.Web.Blazor.Server.Extensions;
using SeldeLia.DevKit.Web.Blazor.Server.Components;
using SeldeLia.DevKit.Application.Extensions;
using SeldeLia.DevKit.Infrastructure.Services.LicenseValidator;

namespace SeldeLia.DevKit.Pricing.UI
{
	public static class Startup
	{
        public static void AddPricingUIModule(this WebApplicationBuilder builder)
		{
			// When the license check fails, the method returns before any registration, so none of
			// this module's handlers, pricing services or Razor components are added.
			if (!LicenseValidatorService.ValidateLicense(builder.Services, 0, "Pricing.UI"))
			{
				return;
			}
            //Container
            builder.Services.RegisterHandlers(typeof(Startup));
			// Registers the underlying pricing module's services on the same collection, after
			// this assembly's handlers.
			SeldeLia.DevKit.Pricing.Startup.AddPricingModule(builder.Services);
			//RazorComponents		
            builder.Services.AddRazorFileProvider(typeof(Startup).GetTypeInfo().Assembly.Location);
			
			//Register module in application
			builder.Services.RegisterUIModule(typeof(Startup).Assembly);
		}

		/// <summary>
		/// Call after the application is built; it passes the service provider and whether the host
		/// runs in the Development environment.
		/// </summary>
		public static void UsePricingUIModule(this WebApplication app)
		{
			SeldeLia.DevKit.Pricing.Startup.UsePricingModule(app.Services, app.Environment.IsDevelopment());
		}
	}
}
