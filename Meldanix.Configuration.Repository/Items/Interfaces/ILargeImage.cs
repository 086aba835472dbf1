using System;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// An item that contains a large image.
    /// </summary>
    public interface ILargeImage
    {
        /// <summary>
        /// The LargeBitmapID in the factory system.
        /// </summary>
        long LargeImageID { get; set; }

        /// <summary>
        /// Event fired when LargeImageID changes
        /// </summary>
        event EventHandler
            LargeImageIDChanged;
    }
}
