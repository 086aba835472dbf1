using System;
using System.IO;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Canvas
{
    /// <summary>
    /// Represents a user's layout setting.
    /// </summary>
    public interface IUserLayoutSetting : ICoreObjectIndexedByName
    {
        /// <summary>
        /// The OnBase user ID that this setting is associated with.
        /// </summary>
        long UserID { get; }

        /// <summary>
        /// The <see cref="LayoutType" />.
        /// </summary>
        LayoutType Type { get; set; }

        /// <summary>
        /// The xml layout data.
        /// </summary>
        string LayoutData { get; set; }

        /// <summary>
        /// The reference blob number.
        /// </summary>
        long BlobNum { get; set; }

        /// <summary>
        /// When the setting was last updated.
        /// </summary>
        DateTime LastUpdated { get; set; }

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
