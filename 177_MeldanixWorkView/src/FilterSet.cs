namespace Meldanix.WorkView
{
  /// <summary>
  /// Members up to ComposeDocumentCommand count up from 0, so ComposeDocumentCommand is 22; the
  /// explicit values restart at 24, leaving 23 unused.
  /// </summary>
  public enum FilterSet
  {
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
    /// Explicit values from here keep the numbers fixed even if earlier members are reordered.
    /// </summary>
    DashboardFilterCommand = 24, // 0x00000018
    DisplayInNewWindowFilterCommand = 25, // 0x00000019
    EditCommand = 26, // 0x0000001A
    EnableGroupingCommand = 27, // 0x0000001B
    DisplayResultsInNewWindow = 28, // 0x0000001C
    SaveFilterCommand = 29, // 0x0000001D
    FullScreenCommand = 30, // 0x0000001E
    DetachRelationCommand = 31, // 0x0000001F
  }
}
