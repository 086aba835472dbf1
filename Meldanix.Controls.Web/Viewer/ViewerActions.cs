using System;

namespace Meldanix.Controls.Web.Viewer
{
    /// <summary>
    /// Method used to indicitate the actions from the document web viewer
    /// </summary>
    /// <param name="Action">Enum of all available action of document web viewer</param>
    public delegate void ToolbarButtonsDelegate(ViewerActions Action);

    
    /// <summary>
    /// Actions available to perform on the document service web viewer.
    /// </summary>
    [System.Flags]
    public enum ViewerActions
    {
        /// <summary>
        /// Navigate to the first page of a document.
        /// </summary>
        FirstPage = 0x1,
        /// <summary>
        /// Navigate to the previous page.
        /// </summary>
        PreviousPage = 0x2,
        /// <summary>
        /// Navigate to the next page.
        /// </summary>
        NextPage = 0x4,
        /// <summary>
        /// Navigate to the last page in the document.
        /// </summary>
        LastPage = 0x8,
        /// <summary>
        /// Display the document at actual size.
        /// </summary>
        ActualSize = 0x10,
        /// <summary>
        /// Display the document to fit the window.
        /// </summary>
        FitWindow = 0x20,
        /// <summary>
        /// Display the document to the fit the window's width.
        /// </summary>
        FitWidth = 0x40,
        /// <summary>
        /// Zoom in on the document.
        /// </summary>
        ZoomIn = 0x80,
        /// <summary>
        /// Zoom out on the document.
        /// </summary>
        ZoomOut = 0x100,
        /// <summary>
        /// Rotate the document clockwise.
        /// </summary>
        RotateClockwise = 0x200,
        /// <summary>
        /// Rotate the document counter clockwise.
        /// </summary>
        RotateCounterClockwise = 0x400,
        /// <summary>
        /// Display the overlay option for a text search in a document.
        /// </summary>
        Overlay = 0x800,
        /// <summary>
        /// Print a document.
        /// </summary>
        Print = 0x1000,
        /// <summary>
        /// Locate the next occurence of text.
        /// </summary>
        FindNext = 0x2000,
        /// <summary>
        /// Locate the previous occurence of text.
        /// </summary>
        FindPrevious = 0x4000,
        /// <summary>
        /// Display the text search options panel.
        /// </summary>
        TextSearchOptions = 0x8000,
        /// <summary>
        /// Display the text search input panel.
        /// </summary>
        TextSearchInput = 0x10000,
        /// <summary>
        /// Select an alternate rendition of the document.
        /// </summary>
        ShowAlternateRendition = 0x20000,
        /// <summary>
        /// Display the first page in the FTS hit list.
        /// </summary>
        FirstPageIDOLHit = 0x40000,
        /// <summary>
        /// Display the last page in the FTS hit list.
        /// </summary>
        LastPageIDOLHit = 0x80000,
        /// <summary>
        /// Display the next page in the FTS hit list.
        /// </summary>
        NextPageIDOLHit = 0x100000,
        /// <summary>
        /// Display the previous page in the FTS hit list.
        /// </summary>
        PreviousPageIDOLHit = 0x200000,
        /// <summary>
        /// Display the original document.
        /// </summary>
        ViewOriginalDocument = 0x400000,
        /// <summary>
        /// Toggle the visibility of annotations.
        /// </summary>
        Annotations = 0x800000,
        /// <summary>
        /// A combination of all choices except the text search input panel.
        /// </summary>
        All = FirstPage | PreviousPage | NextPage | LastPage | ActualSize |
            FitWindow | FitWidth | ZoomIn | ZoomOut | RotateClockwise |
            RotateCounterClockwise | Overlay | Print | FindNext | FindPrevious |
            TextSearchOptions | ShowAlternateRendition |
            FirstPageIDOLHit | LastPageIDOLHit | NextPageIDOLHit | PreviousPageIDOLHit |
            ViewOriginalDocument | Annotations,
        OverlayOnOff = Overlay,
        RotateCCW = RotateCounterClockwise,
        RotateCW = RotateClockwise,
        SearchTextBox = TextSearchInput,
        ShowRenditionsMenu = ShowAlternateRendition,
        ShowTextSearchOptionsMenu = TextSearchOptions,
        ToggleTextAnnotations = Annotations,
    }
}
