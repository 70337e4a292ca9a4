// Stand-in for the SeldeLia.DevKit core library (outside code that cannot be had): the extensions,
// helpers and resource keys the module calls.
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;

namespace SeldeLia.DevKit.Core.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>The member's [Display] name, else the member name.</summary>
        public static string GetEnumDisplayName(this Enum value)
        {
            var name = value.ToString();
            var member = value.GetType().GetField(name);
            return member?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? name;
        }
    }

    public static class StringExtensions
    {
        public static bool IsNullOrEmptyOrWhiteSpace(this string? value) => string.IsNullOrWhiteSpace(value);
    }

    public static class DecimalExtensions
    {
        /// <summary>Group separators and the given number of decimal digits, in the current culture.</summary>
        public static string ToFormattedPrice(this decimal price, int decimalDigits) =>
            price.ToString("N" + decimalDigits, CultureInfo.CurrentCulture);
    }
}

namespace SeldeLia.DevKit.Core.Helpers
{
    public enum SortOrder
    {
        [Display(Name = "Newest first")] Descending,
        [Display(Name = "Oldest first")] Ascending
    }
}
