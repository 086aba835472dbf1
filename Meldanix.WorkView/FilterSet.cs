/*
 * Names the filter commands, such as create, delete, print, export and refresh, as plain values.
 * The enum has no [Flags] attribute, so each value stands for one command and is not a set of
 * bits. The appended names get values above the last command so they clash with none.
 */
namespace Meldanix.WorkView
{
  public enum FilterSet
  {
    /// <summary>
    /// Members without a number count up from 0, so CreateObjectCommand is 0 and
    /// ComposeDocumentCommand is 22.
    /// </summary>
    CreateObjectCommand,
    DeleteObjectsCommand,
    AddObjectAsFavoriteCommand,
    AddToListCommand,
    ClearRelationCommand,
    SaveOverridesCommand,
    DeleteOverridesCommand,
    DisplayColumnChooserCommand,
    OpenSubFilterInNewWindowCommand,
    OpenSubFilterInNewTabCommand,
    CollapseAllCommand,
    PrintResultsCommand,
    PrintPreviewCommand,
    ExportToExcelCommand,
    RefreshFilterCommand,
    RetrieveAllFilterCommand,
    EnableOrDisableSearchCommand,
    CreateObjectFromRibbonCommand,
    EnableSearchCommand,
    DisableSearchCommand,
    DisplayObjectCommand,
    CopyObjectToClipboardCommand,
    ComposeDocumentCommand,
    /// <summary>
    /// No member takes 23; numbering starts again explicitly at 24 and runs without a break up to
    /// 53.
    /// </summary>
    DashboardFilterCommand = 24, // 0x00000018
    DisplayInNewWindowFilterCommand = 25, // 0x00000019
    EditCommand = 26, // 0x0000001A
    EnableGroupingCommand = 27, // 0x0000001B
    DisplayResultsInNewWindow = 28, // 0x0000001C
    SaveFilterCommand = 29, // 0x0000001D
    FullScreenCommand = 30, // 0x0000001E
    DetachRelationCommand = 31, // 0x0000001F

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    Add = 32,
    Delete = 33,
    Existing = 34,
    FilterDeleteUserOverrides = 35,
    FilterSaveUserOverrides = 36,
    Refresh = 37,
    Remove = 38,
    SetDisplayResultsInNewWindow = 39,
    SetExportToExcel = 40,
    SetFilterAdd = 41,
    SetFilterCreate = 42,
    SetFilterDelete = 43,
    SetFilterEdit = 44,
    SetFilterRemove = 45,
    SetFilterRemoveWithRemoveRelationship = 46,
    SetFilterSave = 47,
    SetListPrint = 48,
    SetListPrintPreview = 49,
    SetRefresh = 50,
    SetRetrieveAllResults = 51,
    SetToggleFiltering = 52,
    SetToggleFullScreen = 53,
  }
}
