/*
 * Holds a zoom area as four edge values, left, right, top and bottom, stored as long and not
 * checked against each other.
 */
namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer
{
    #pragma warning disable SA1402 // File may only contain a single type
    #pragma warning disable SA1649 // File name must match first type name
    public class ZoomRectangle
        #pragma warning restore SA1649 // File name must match first type name
        #pragma warning restore SA1402 // File may only contain a single type
    {
        public long left { get; set; }
        public long right { get; set; }
        public long top { get; set; }
        public long bottom { get; set; }
    }
}
