using System.Text;
using Meldanix.StateStore;

namespace Meldanix.Core
{
    /// <summary>
    /// Specific properties used in retrieving a text type page.
    /// </summary>
    public interface IGPPTextProperties
    {
        /// <summary>
        /// The nullable members mean "not specified", which lets callers tell a default apart from
        /// an explicit zero.
        /// </summary>
        bool MakeOneParagraph { get; set; }
        bool PreserveFormFeeds { get; set; }
        bool RemoveFooterLine { get; set; }
        bool RemoveHeaderLine { get; set; }
        bool ConvertSpaceToTab { get; set; }
        bool UseOverlayFont { get; set; }
        uint? BitsPerPixel { get; set; }
        long? FontID { get; set; }
        long? Height { get; set; }
        long? Width { get; set; }
        /// <summary>
        /// Used when ConvertSpaceToTab is set; a value of 4 would replace each run of four spaces
        /// with one tab.
        /// </summary>
        long? SpaceToTabCount { get; set; }
        long? XDPI { get; set; }
        long? YDPI { get; set; }
        long? XOffset { get; set; }
        long? YOffset { get; set; }

        /// <summary>
        /// Field to fetch text details for a full-text autonomy search.
        /// </summary>
        AutonomyFullTextProperties AutonomyFullTextProperties { get; set; }

        /// <summary>
        /// Detected encoding of the retrieved text.
        /// NOTE: Also need for full-text searching.
        /// </summary>
        Encoding TextEncoding { get; set; }
        /// <summary>
        /// The encoding a client application is requesting by url param: "TextEncoding="
        /// </summary>
        Encoding RequestedEncoding { get; set; }
    }
}
