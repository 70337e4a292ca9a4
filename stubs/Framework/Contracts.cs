// Stand-in for the SeldeLia.DevKit contracts (outside code that cannot be had): results, shared DTOs,
// settings and the billing cycle, as the module and the pricing replacement use them.
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using Microsoft.Extensions.Configuration;
using SeldeLia.DevKit.Contracts.Dtos.Settings;

namespace SeldeLia.DevKit.Contracts.Results
{
    /// <summary>The outcome of a service call: success or failure, with the messages to show.</summary>
    public class Result
    {
        public bool IsSuccess { get; init; }
        public List<string> Messages { get; init; } = [];

        public static Result Success(string message) => new() { IsSuccess = true, Messages = [message] };
        public static Result Failure(string message) => new() { IsSuccess = false, Messages = [message] };
    }

    public class Result<T> : Result
    {
        public T? Value { get; init; }

        public static Result<T> Success(T value, string message = "") => new() { IsSuccess = true, Value = value, Messages = [message] };
        public new static Result<T> Failure(string message) => new() { IsSuccess = false, Messages = [message] };
    }
}

namespace SeldeLia.DevKit.Contracts.Domain
{
    public enum BillingCycle
    {
        [Display(Name = "One time")] OneTime,
        Monthly,
        Quarterly,
        Yearly
    }
}

namespace SeldeLia.DevKit.Contracts.Dtos
{
    public class SearchInputDto
    {
        public int PageNumber { get; set; } = 1;
        public int RecordsPerPage { get; set; } = 10;
    }

    public class SearchOutputDto<T>
    {
        public IEnumerable<T> Items { get; set; } = [];
        public int TotalRecords { get; set; }
    }

    /// <summary>A point in time as the pages show it.</summary>
    public class DateTimeDto(DateTimeOffset value)
    {
        public DateTimeOffset Value { get; } = value;
        public string FullDateLongTime => Value.ToLocalTime().ToString("F", CultureInfo.CurrentCulture);
    }
}

namespace SeldeLia.DevKit.Contracts.Dtos.Settings
{
    public class GetCurrencyDto
    {
        public string Code { get; set; } = "";
        public string Symbol { get; set; } = "";
        public int DecimalDigits { get; set; }
    }

    public class PaymentSettingsDto
    {
        public GetCurrencyDto Currency { get; set; } = new();
    }

    public class SettingsDto
    {
        public PaymentSettingsDto Payment { get; set; } = new();
    }
}

namespace SeldeLia.DevKit.Contracts.Models
{
    public class LocalizedApplicationSettings
    {
        public string Name { get; set; } = "";
    }

    /// <summary>Bound by the host from its configuration section "ApplicationSettings".</summary>
    public class ApplicationSettings
    {
        public LocalizedApplicationSettings Localized { get; set; } = new();
    }
}

namespace SeldeLia.DevKit.Contracts.Services
{
    public interface ISettingAccessorService
    {
        SettingsDto Settings { get; }
    }

    /// <summary>Reads the settings from the host's configuration section "Settings".</summary>
    public class SettingAccessorService(IConfiguration configuration) : ISettingAccessorService
    {
        public SettingsDto Settings { get; } = configuration.GetSection("Settings").Get<SettingsDto>() ?? new();
    }
}
