/*
 * Message keys for discount, plan and category events, each equal to its own name; UpdateCategory
 * publishes CATEGORY_UPDATED through MessageService after a category update.
 */
namespace SeldeLia.DevKit.Pricing.UI.Helpers;

public static class Constants
{
    public const string DISCOUNT_CREATED = "DISCOUNT_CREATED";
    public const string DISCOUNT_UPDATED = "DISCOUNT_UPDATED";
    public const string DISCOUNT_REMOVED = "DISCOUNT_REMOVED";
    
    public const string PLAN_CREATED = "PLAN_CREATED";
    public const string PLAN_UPDATED = "PLAN_UPDATED";
    public const string PLAN_REMOVED = "PLAN_REMOVED";

    public const string CATEGORY_CREATED = "CATEGORY_CREATED";
    public const string CATEGORY_UPDATED = "CATEGORY_UPDATED";
}
