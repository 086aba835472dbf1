/*
 * Property-key constants for print format elements. They fall into groups: page margins and
 * gutters; print column and row counts and orientation; header flags for date, time, current page
 * and total pages; note and annotation printing flags; and overlay settings with their own ID and
 * fax flag. The font is referenced by FontID. Every value here equals its constant's name, and the
 * constants are sorted alphabetically rather than by group.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class PrintFormat
    {
      public const string BottomMargin = "BottomMargin";
      public const string FontID = "FontID";
      public const string HorizontalGutter = "HorizontalGutter";
      public const string ID = "ID";
      public const string LeftMargin = "LeftMargin";
      public const string Name = "Name";
      public const string NumberOfPrintColumns = "NumberOfPrintColumns";
      public const string NumberOfPrintRows = "NumberOfPrintRows";
      public const string Orientation = "Orientation";
      public const string OverlayFaxCompatible = "OverlayFaxCompatible";
      public const string OverlayID = "OverlayID";
      public const string PrintAnnotationOnDocument = "PrintAnnotationOnDocument";
      public const string PrintCurrentPageInHeader = "PrintCurrentPageInHeader";
      public const string PrintDateInHeader = "PrintDateInHeader";
      public const string PrintNoteTextAfterDocument = "PrintNoteTextAfterDocument";
      public const string PrintNoteWindowOnDocument = "PrintNoteWindowOnDocument";
      public const string PrintTimeInHeader = "PrintTimeInHeader";
      public const string PrintTotalPagesInHeader = "PrintTotalPagesInHeader";
      public const string RightMargin = "RightMargin";
      public const string ShowDocumentOverlay = "ShowDocumentOverlay";
      public const string TopMargin = "TopMargin";
      public const string VerticalGutter = "VerticalGutter";
    }
  }
}
