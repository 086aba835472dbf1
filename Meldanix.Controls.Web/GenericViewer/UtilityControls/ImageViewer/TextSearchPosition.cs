/*
 * Describes where a text search hit lies: the page id, the hit's position and size, and the
 * searched text.
 */
namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer
{
    #pragma warning disable SA1402 // File may only contain a single type
    #pragma warning disable SA1649 // File name must match first type name
    public class TextSearchPosition
        #pragma warning restore SA1649 // File name must match first type name
        #pragma warning restore SA1402 // File may only contain a single type
    {
        public long PageId { get; set; }
        public long X { get; set; }
        public long Y { get; set; }
        public long TextHitHeight { get; set; }
        public long TextHitWidth { get; set; }
        public string TextHitSearch { get; set; }
        /// <summary>
        /// No search hit: X and Y are -1, so the viewer opens without a search frame.
        /// </summary>
        public static TextSearchPosition SearchOverlayFrame
        {
            // Each read builds a new object, so callers can change it freely; PageId and the hit
            // size stay 0 and TextHitSearch stays null.
            get { return new TextSearchPosition { X = -1, Y = -1 }; }
        }
    }
}
