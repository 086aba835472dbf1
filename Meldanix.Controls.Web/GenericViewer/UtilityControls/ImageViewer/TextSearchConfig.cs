/*
 * Carries the settings of one text search: the search string, whether it is limited to columns,
 * the column range, and a current position.
 */
namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer
{
    #pragma warning disable SA1402 // File may only contain a single type
    #pragma warning disable SA1649 // File name must match first type name
    public class TextSearchConfig
        #pragma warning restore SA1649 // File name must match first type name
        #pragma warning restore SA1402 // File may only contain a single type
    {
        public string searchString { get; set; }
        /// <summary>
        /// The column range is stored as given, with no check here.
        /// </summary>
        public bool columnSearch { get; set; }
        public int startColumn { get; set; }
        public int endColumn { get; set; }
        public TextSearchPosition currentPosition { get; set; }
    }
}
