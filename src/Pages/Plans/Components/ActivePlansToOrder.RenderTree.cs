/*
 * Renders the component as a single PlansToOrder child and hands it the Plans collection that the
 * code-behind loads.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace SeldeLia.DevKit.Pricing.UI.Pages.Plans.Components;

public partial class ActivePlansToOrder
{
    //INFO: Render tree

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PlansToOrder>(0);
        builder.AddComponentParameter(1, "Plans", Plans);
        builder.CloseComponent();
    }
}
