using System;

namespace Meldanix.ShareBaseSdk.Models
{
    /// <summary>
    /// Reference array, contains the location of the temp file.
    /// </summary>
    /// <remarks>
    /// This will change as the content is uploaded and may finally resolve to the url of the
    /// document itself on your ShareBase instance
    /// </remarks>
    public interface IShareBaseTempFileLinks
    {
        /// <summary>
        /// url to either patch to or clients to get the content of the temp file
        /// </summary>
        Uri Location { get; }
    }
}
