/*
 * Holds the viewer's display settings: which toolbars, panes and notes to show, the context menu
 * mode, a file type override, code base and path strings, session and language values, and browser
 * PDF viewer flags. Nullable annotations are enabled here, so the string members may be null. Enum
 * members start at named defaults.
 */
using System;
using Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer;

namespace Meldanix.Controls.Web.GenericViewer.Models
{
#nullable enable
    public class ViewerConfiguration
    {
        /// <summary>
        /// Starts at -1, not the long default of zero.
        /// </summary>
        public long ActiveAnnotationID { get; set; } = -1;
        public string? AllowMarkupsWithoutRevisionStamp { get; set; }
        public string? AppLoadBalancingCookie { get; set; }
        public string? ClientID { get; set; }
        public bool DisplayNotes { get; set; } = false;
        public bool DisplayStatusBar { get; set; } = false;
        public bool DisplayToolbar { get; set; } = false;
        public bool DisplayThumbnails { get; set; } = false;
        public bool ShowAnnotationsToolbar { get; set; } = false;
        public ContextMenus EnableContextMenu { get; set; } = ContextMenus.Default;
        public bool EnableCrossReferences { get; set; } = false;
        public bool NoteProcessing15not13 { get; set; } = false;
        public bool EnableRevisionRenditions { get; set; } = false;
        public bool EnableStapling { get; set; } = false;
        public string? FileServiceCodeBase { get; set; }
        public FileTypes FileTypeOverride { get; set; } = FileTypes.Default;
        public bool FocusViewer { get; set; } = false;
        public bool ForceNative { get; set; } = false;
        public bool HTMLOnlyViewer { get; set; } = false;
        public bool DisplayFullText { get; set; }
        public long LanguageId { get; set; }
        public bool LoadFromPrintFormatted { get; set; } = false;
        public string? PathToFormProc { get; set; }
        public string? PostRedactionURL { get; set; }
        public bool PrintAsDialog { get; set; }
        /// <summary>
        /// A nullable bool, so null is a third state next to true and false and leaves the
        /// read-only choice unset.
        /// </summary>
        public bool? ReadOnlyNotes { get; set; }
        public string? SessionId { get; set; }
        public Meldanix.Controls.Web.Viewer.StatusBarDisplayProperties StatusBarDisplayProperties { get; set; } = Meldanix.Controls.Web.Viewer.StatusBarDisplayProperties.None;
        /// <summary>
        /// Starts at SearchOverlayFrame instead of being left at the enum's zero value.
        /// </summary>
        public TextSearchPosition TextSearchPosition { get; set; } = 
            TextSearchPosition.SearchOverlayFrame;
        public bool UseModalDialogs { get; set; } = false;
        public string? Version { get; set; }
        public string? ViewerCodeBase { get; set; }
        public string? VirtualRoot { get; set; }
        public bool InvertButtonVisible { get; set; }
        public string? ViewerFit { get; set; }
        /// <summary>
        /// Starts at zero. The flags below it have no initializer, so they also start false.
        /// </summary>
        public long ViewerOptions { get; set; } = 0;
        public bool ViewerGrayscale { get; set; } = false;
        /// <summary>
        /// EnableBrowserPdfViewer and FallBackToBrowserPdfViewer are independent flags, and nothing
        /// in this class makes one depend on the other.
        /// </summary>
        public bool EnableBrowserPdfViewer { get; set; }
        public bool FallBackToBrowserPdfViewer { get; set; }
    }
#nullable disable
}
