/*
 * Where a custom field takes its value (CustomFieldInfo.Source); Keywords (0) and Keyword (4) are
 * separate values, and Keywords is the default.
 */
namespace Meldanix.Common.Core.ReportServices.Enumerations {
    public enum FieldSource {
        Keywords = 0,
        WorkItemPropertyBag = 1,
        DocumentProperty = 2,
        External = 3,
        Keyword = 4,
        Filter = 5,
        Index = 6,
        ReportEntityProvider = 7,
        DocumentField = 8,
        KeywordField = 9,
        Workflow = 10,
    }
}
