using System.Collections.Generic;
using System.IO;

namespace Meldanix.Workflow.Canvas
{
    /// <summary>
    /// A named layout settings object.
    /// </summary>
    public interface INamedLayoutSetting : ICoreObjectIndexedById
    {
        /// <summary>
        /// The name to display to the user.
        /// Chosen when saving.  The name must be unique for a specific user group.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The list of user groups for which this named layout should be displayed.
        /// </summary>
        IEnumerable<long> UserGroups { get; set; }

        /// <summary>
        /// The blob number in the reference table.
        /// </summary>
        long BlobNum { get; set; }

        /// <summary>
        /// The xml layout data.
        /// </summary>
        string LayoutData { get; set; }
        
        /// <summary>
        /// Whether or not the layout has any floating windows.
        /// </summary>
        bool HasFloatingWindows { get; set; }

        /// <summary>
        /// Whether or not the primary viewer is visible in the layout.
        /// </summary>
        bool IsPrimaryViewerVisible { get; set; }

        /// <summary>
        /// Whether or not the related viewer is visible in the layout.
        /// </summary>
        bool IsRelatedViewerVisible { get; set; }

        /// <summary>
        /// Create a stream for the layout's blob.
        /// </summary>
        /// <returns></returns>
        Stream CreateLayoutBlobStream();

        /// <summary>
        /// Save the object.
        /// </summary>
        void Save();
    }
}
