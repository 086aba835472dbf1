/*
 * Holds the subfolders and documents embedded in a folder's response.
 */
using System.Collections.Generic;

namespace Meldanix.ShareBaseSdk.Models
{
    public interface IEmbedded
    {
        List<IShareBaseFolder> Folders { get; }

        List<IShareBaseDocument> Documents { get; }
    }
}
