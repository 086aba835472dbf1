using System.IO;

namespace Meldanix.ResponsiveApps.Services.Models
{
    /// <summary>
    /// the Content Model.
    /// </summary>
    public class ContentModel
    {
        /// <summary>
        /// Gets or sets the Steam.
        /// </summary>
        public Stream Stream { get; set; }

        /// <summary>
        /// Gets or sets MediaType.
        /// </summary>
        public string MediaType { get; set; }

        /// <summary>
        /// Gets or sets NumberParts.
        /// </summary>
        public long Parts { get; set; }
    }
}
