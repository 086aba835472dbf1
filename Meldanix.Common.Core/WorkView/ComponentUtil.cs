namespace Meldanix.Common.Core.WorkView {
    public enum ComponentUtil {
        LabelPropertyName = 0,
        AllowAddToListPropertyName = 1,
        AllowDetachPropertyName = 2,
        AllowUserOverridesPropertyName = 3,
        AllowToggleFilteringPropertyName = 4,
        AllowRetrieveAllResultsPropertyName = 5,
        AllowRefreshPropertyName = 6,
        AllowPrintPropertyName = 7,
        AllowOpenInNewWindowPropertyName = 8,
        AllowFullScreenPropertyName = 9,
        AllowExportToExcelPropertyName = 10,
        AllowEditPropertyName = 11,
        AllowDeletePropertyName = 12,
        AllowCreatePropertyName = 13,
        ShowLabelPropertyName = 14,
    }
}
