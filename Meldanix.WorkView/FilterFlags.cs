using System;

namespace Meldanix.WorkView
{
  /// <summary>
  /// Each member is a distinct power of two, so any mix can be stored in one int; None (0) means no
  /// options.
  /// </summary>
  [Flags]
  public enum FilterFlags
  {
    None = 0,
    MultipleSelect = 1,
    Internal = 2,
    EnableTextSearch = 4,
    ShowDocumentsAsThumbnails = 8,
    ShowEntireTextValues = 16, // 0x00000010
    ShowDeletedValues = 32, // 0x00000020
    ExposeToReportingDashboards = 64, // 0x00000040
    DisplayAsDashboard = 128, // 0x00000080
    UseCustomEndPoint = 256, // 0x00000100
    UseRequestTimeOut = 512, // 0x00000200
    WCFExternal = 1024, // 0x00000400
    LOBExternal = 2048, // 0x00000800
    EnableMaximumResults = 4096, // 0x00001000

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    ActiveStatusMatch = 0x2000,
    BarcodeScannerEnabled = 0x4000,
    BasicFilter = 0x8000,
    Direct = 0x10000,
    DisableTextFieldTruncation = 0x20000,
    FullTextSearchFilter = 0x40000,
    IncludeInactive = 0x80000,
    ReportFulltextItemVisible = 0x100000,
    // Another name callers give the flag above.
    DoNotTruncateTextFields = DisableTextFieldTruncation,
    // The names 120's configuration items give these values.
    AllowMultiSelect = MultipleSelect,
    AutoTextSearch = EnableTextSearch,
    WrapTextValue = ShowEntireTextValues,
    ShowDeletedAttributeValues = ShowDeletedValues,
    UseWidgetDisplay = DisplayAsDashboard,
    WebserviceExternalFilter = WCFExternal,
    HSLOBExternalFilter = LOBExternal,
    EnableMaxResults = EnableMaximumResults,
  }
}
