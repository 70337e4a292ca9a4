using System.Net.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using SeldeLia.DevKit.Web.Blazor.Server.Services;
using SeldeLia.DevKit.Application.Extensions;
using Microsoft.AspNetCore.Authorization;
using Blazored.Toast.Services;
using Blazored.Modal.Services;
using Microsoft.Extensions.Localization;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Web.Blazor.Server.CookieAuthentication;
using SeldeLia.DevKit.Pricing.Services.Categories;
using SeldeLia.DevKit.Pricing.Services.Plans;
using SeldeLia.DevKit.Pricing.Resources;
using SeldeLia.DevKit.Pricing.Services.Discounts;
using SeldeLia.DevKit.Contracts.Models;
using SeldeLia.DevKit.Web.Localization;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Shared;

[Authorize]
public class PricingLayout : LayoutComponentBase
{   
    /// <summary>
    /// Stays false until the splash screen raises OnStarted. Until then only the head link, the
    /// splash screen and the toast host render.
    /// </summary>
    private bool SplashScreenStarted = false; 

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Inject]
    private ApplicationSettings ApplicationSettings { get; set; } = default!;

    [Inject]
    private LocalizationSettings LocalizationSettings { get; set; } = default!;

    [Inject]
    private MessageService MessageService { get; set; } = default!;

    [Inject]
    private IStringLocalizer<CoreResource> CoreLocalizer { get; set; } = default!;

    [Inject]
    private IStringLocalizer<PricingResource> PricingLocalizer { get; set; } = default!;

    [Inject]
    private IPlanCategoryService PlanCategoryService { get; set; } = default!;

    [Inject]
    private IPlanService PlanService { get; set; } = default!;

    [Inject]
    private IDiscountService DiscountService { get; set; } = default!;

    [Inject]
    private IModalService ModalService { get; set; } = default!;

    [Inject]
    private IToastService ToastService { get; set; } = default!;

    [Inject]
    private ICookieAuthenticationService CookieAuthenticationService { get; set; } = default!;
    
    /// <summary>
    /// The callback is created with this layout as receiver, so Blazor re-renders the layout after
    /// it runs. That re-render is what shows the wrapper and the page.
    /// </summary>
    protected void HandleSplashStarted()
    {
        SplashScreenStarted = true; 
    }    


    /// <summary>
    /// Each sequence number is tied to one fixed position in this method, and Blazor's diff matches
    /// frames by it. Numbers must not be computed at runtime or reused for another element, or
    /// updates patch the wrong nodes.
    /// </summary>
    protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Web.HeadContent>(0);
        __builder.AddAttribute(1, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenElement(2, "link");
            // The stylesheet depends on the current language direction, lowercased. For example, a
            // direction of "Rtl" gives "css/cb.general.spa.rtl.min.css". Switching language
            // therefore swaps the whole stylesheet.
            __builder2.AddAttribute(3, "href", "css/cb.general.spa." + LocalizationSettings.GetCurrentLanguageDirection().ToLower() + ".min.css");
            __builder2.AddAttribute(4, "rel", "stylesheet");
            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(5, "\r\n\r\n");
        
        __builder.OpenComponent<SeldeLia.DevKit.Web.Blazor.Server.Components.SplashScreen>(6);
        __builder.AddComponentParameter(7, "BrandName", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ApplicationSettings.Localized.Name));
        __builder.AddComponentParameter(8, "BackgroundCssClass", "simple-layout-dark-bg");
        __builder.AddComponentParameter(9, "ProgressBarCssClass", "simple-layout-title-color");
        __builder.AddComponentParameter(10, "OnStarted", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, HandleSplashStarted)));
        __builder.CloseComponent();
        __builder.AddMarkupContent(11, "\r\n\r\n");
        
        __builder.OpenComponent<global::Blazored.Toast.BlazoredToasts>(12);
        __builder.AddComponentParameter(13, "Position", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Blazored.Toast.Configuration.ToastPosition>(global::Blazored.Toast.Configuration.ToastPosition.BottomCenter));
        // Blazored.Toast reads Timeout in seconds, so each toast closes after 5 seconds. The
        // progress bar shows the time left.
        __builder.AddComponentParameter(14, "Timeout", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(5));
        __builder.AddComponentParameter(15, "IconType", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::Blazored.Toast.Configuration.IconType>>(global::Blazored.Toast.Configuration.IconType.FontAwesome));
        __builder.AddComponentParameter(16, "ErrorIcon", "");
        __builder.AddComponentParameter(17, "InfoIcon", "");
        __builder.AddComponentParameter(18, "SuccessIcon", "");
        __builder.AddComponentParameter(19, "WarningIcon", "");
        __builder.AddComponentParameter(20, "ShowProgressBar", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
        __builder.CloseComponent();
        
        // Body sits only inside this block. The routed page is not created or rendered until the
        // splash has started, and neither are the language switch and branding.
        if(SplashScreenStarted)
        {
            __builder.OpenElement(21, "div");
            __builder.AddAttribute(22, "class", "simple-layout-wrapper");
            __builder.AddMarkupContent(23, "<div class=\"simple-fullscreen-bg\"></div>\r\n\r\n        \r\n        ");
            __builder.AddMarkupContent(24, "<div class=\"bg-animation\"><div class=\"floating-orb floating-orb-1\"></div>\r\n            <div class=\"floating-orb floating-orb-2\"></div>\r\n            <div class=\"floating-orb floating-orb-3\"></div>\r\n            <div class=\"floating-orb floating-orb-4\"></div>\r\n            <div class=\"floating-orb floating-orb-5\"></div>\r\n            <div class=\"floating-orb floating-orb-6\"></div>\r\n            <div class=\"floating-orb floating-orb-7\"></div>\r\n            <div class=\"floating-orb floating-orb-8\"></div></div>\r\n\r\n        \r\n        ");
            __builder.OpenElement(25, "div");
            __builder.AddAttribute(26, "class", "simple-language-wrapper");
            
            __builder.OpenComponent<SeldeLia.DevKit.Web.Blazor.Server.Components.SelectLanguage>(27);
            __builder.AddComponentParameter(28, "BtnCssClass", "language-btn");
            __builder.CloseComponent();
            
            __builder.CloseElement();
            __builder.AddMarkupContent(29, "\r\n\r\n\r\n        \r\n        ");
            __builder.OpenElement(30, "div");
            __builder.AddAttribute(31, "class", "simple-container flexible");
            __builder.OpenElement(32, "div");
            __builder.AddAttribute(33, "class", "simple-wrapper full-width");
            __builder.OpenElement(34, "div");
            __builder.AddAttribute(35, "class", "simple-branding");
            __builder.OpenElement(36, "a");
            __builder.AddAttribute(37, "href", "/");
            __builder.AddAttribute(38, "class", "simple-brand-link");
            // The root-relative path loads the same logo from any page URL. The alt text and the
            // heading both use the localized application name.
            __builder.OpenElement(39, "img");
            __builder.AddAttribute(40, "src", "/images/logos/logo.png");
            __builder.AddAttribute(41, "alt", ApplicationSettings.Localized.Name);
            __builder.AddAttribute(42, "class", "simple-logo");
            __builder.CloseElement();
            __builder.AddMarkupContent(43, "\r\n                        ");
            __builder.OpenElement(44, "h1");
            __builder.AddAttribute(45, "class", "simple-app-name");
            __builder.AddContent(46, ApplicationSettings.Localized.Name);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(47, "\r\n\r\n                \r\n                ");
            __builder.OpenElement(48, "div");
            __builder.AddAttribute(49, "class", "simple-content-area");
            // Body is the routed page's content and appears nowhere else in this layout.
            __builder.AddContent(50, Body);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
  
    }
}
