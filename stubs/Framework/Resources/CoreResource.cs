// Stand-in for the SeldeLia.DevKit core library (outside code that cannot be had): the keys of
// CoreResource.resx, read through IStringLocalizer<CoreResource>.
namespace SeldeLia.DevKit.Core.Resources;

public class CoreResource
{
    public const string Changes_History = nameof(Changes_History);
    public const string Create = nameof(Create);
    public const string CreateDateTime = nameof(CreateDateTime);
    public const string From_Date = nameof(From_Date);
    public const string No_Items_Found = nameof(No_Items_Found);
    public const string Row_Number = nameof(Row_Number);
    public const string Search = nameof(Search);
    public const string SortOrder = nameof(SortOrder);
    public const string To_Date = nameof(To_Date);
    public const string Update = nameof(Update);
}
