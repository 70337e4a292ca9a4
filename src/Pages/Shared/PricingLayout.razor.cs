/*
 * Lays out every page that uses it. It adds a stylesheet chosen by the current text direction to
 * the document head, shows a splash screen and a toast host, and renders the branded page shell
 * with Body only after the splash screen reports that it has started. The SplashScreen's OnStarted
 * callback runs HandleSplashStarted, which sets SplashScreenStarted. The callback is created with
 * this layout as its receiver, so Blazor re-renders the layout after it runs, and that second
 * BuildRenderTree pass takes the branch that emits the shell. Until then the routed page content
 * is not rendered at all.
 */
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
using SeldeLia.DevKit.Web.Blazor.Server.Components;
using Blazored.Toast;
using Blazored.Toast.Configuration;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Shared;

[Authorize]
public class PricingLayout : LayoutComponentBase
{   
    /// <summary>
    /// Starts false so the first render leaves out Body. Nothing here sets it back to false, so
    /// once the content appears it stays for the life of this layout instance.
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
    /// Setting the flag is enough: the EventCallback's receiver is this component, and Blazor
    /// re-renders the receiver after the handler returns, which brings in the content branch.
    /// </summary>
    protected void HandleSplashStarted()
    {
        SplashScreenStarted = true; 
    }    


    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HeadContent>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(headBuilder => {
            headBuilder.OpenElement(2, "link");
            // The file name carries the lower-cased current language direction; for example, a
            // direction of "RTL" yields css/cb.general.spa.rtl.min.css, so each direction loads
            // its own stylesheet.
            headBuilder.AddAttribute(3, "href", "css/cb.general.spa." + LocalizationSettings.GetCurrentLanguageDirection().ToLower() + ".min.css");
            headBuilder.AddAttribute(4, "rel", "stylesheet");
            headBuilder.CloseElement();
        }
        ));
        builder.CloseComponent();
        builder.AddMarkupContent(5, "\r\n\r\n");
        
        builder.OpenComponent<SplashScreen>(6);
        // The same localized application name is used again below as the logo's alt text and as
        // the heading.
        builder.AddComponentParameter(7, "BrandName", ApplicationSettings.Localized.Name);
        builder.AddComponentParameter(8, "BackgroundCssClass", "simple-layout-dark-bg");
        builder.AddComponentParameter(9, "ProgressBarCssClass", "simple-layout-title-color");
        // Without this callback the flag would stay false and the page body would never be drawn.
        builder.AddComponentParameter(10, "OnStarted", EventCallback.Factory.Create(this, HandleSplashStarted));
        builder.CloseComponent();
        builder.AddMarkupContent(11, "\r\n\r\n");
        
        // The toast host is outside the SplashScreenStarted branch, so it is in the tree from the
        // first render, before any page content.
        builder.OpenComponent<BlazoredToasts>(12);
        builder.AddComponentParameter(13, "Position", ToastPosition.BottomCenter);
        // Blazored.Toast reads Timeout in seconds.
        builder.AddComponentParameter(14, "Timeout", 5);
        builder.AddComponentParameter(15, "IconType", IconType.FontAwesome);
        builder.AddComponentParameter(16, "ErrorIcon", "");
        builder.AddComponentParameter(17, "InfoIcon", "");
        builder.AddComponentParameter(18, "SuccessIcon", "");
        builder.AddComponentParameter(19, "WarningIcon", "");
        builder.AddComponentParameter(20, "ShowProgressBar", true);
        builder.CloseComponent();
        
        // The shell and Body are emitted only on renders after the splash has started. Sequence
        // numbers 21–50 inside the branch differ from those outside, so the diff can tell the
        // branch appearing apart from the elements that were already there.
        if(SplashScreenStarted)
        {
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "simple-layout-wrapper");
            // The background and decorative orb elements hold no dynamic values, so they are
            // emitted as raw markup blocks.
            builder.AddMarkupContent(23, "<div class=\"simple-fullscreen-bg\"></div>\r\n\r\n        \r\n        ");
            builder.AddMarkupContent(24, "<div class=\"bg-animation\"><div class=\"floating-orb floating-orb-1\"></div>\r\n            <div class=\"floating-orb floating-orb-2\"></div>\r\n            <div class=\"floating-orb floating-orb-3\"></div>\r\n            <div class=\"floating-orb floating-orb-4\"></div>\r\n            <div class=\"floating-orb floating-orb-5\"></div>\r\n            <div class=\"floating-orb floating-orb-6\"></div>\r\n            <div class=\"floating-orb floating-orb-7\"></div>\r\n            <div class=\"floating-orb floating-orb-8\"></div></div>\r\n\r\n        \r\n        ");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "simple-language-wrapper");
            
            // The language selector sits in its own wrapper, outside the main container that holds
            // the branding and the page content.
            builder.OpenComponent<SelectLanguage>(27);
            builder.AddComponentParameter(28, "BtnCssClass", "language-btn");
            builder.CloseComponent();
            
            builder.CloseElement();
            builder.AddMarkupContent(29, "\r\n\r\n\r\n        \r\n        ");
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "simple-container flexible");
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "simple-wrapper full-width");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "simple-branding");
            // The brand link always goes to the site root, whatever page is shown.
            builder.OpenElement(36, "a");
            builder.AddAttribute(37, "href", "/");
            builder.AddAttribute(38, "class", "simple-brand-link");
            builder.OpenElement(39, "img");
            builder.AddAttribute(40, "src", "/images/logos/logo.png");
            builder.AddAttribute(41, "alt", ApplicationSettings.Localized.Name);
            builder.AddAttribute(42, "class", "simple-logo");
            builder.CloseElement();
            builder.AddMarkupContent(43, "\r\n                        ");
            builder.OpenElement(44, "h1");
            builder.AddAttribute(45, "class", "simple-app-name");
            builder.AddContent(46, ApplicationSettings.Localized.Name);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(47, "\r\n\r\n                \r\n                ");
            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "simple-content-area");
            // Body is the routed page's own content. It sits innermost, inside
            // simple-content-area, so every page using this layout appears beneath the logo and
            // application name.
            builder.AddContent(50, Body);
            builder.CloseElement();
            // These three closings end, in order, the simple-wrapper, simple-container and
            // simple-layout-wrapper divs opened above; the counts must match the OpenElement calls
            // or the tree is malformed.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
  
    }
}
