using System.IO;

namespace Meldanix.Core
{
    /// <summary>
    /// Provides an object with the ability to fetch data from a diskgroup stream.
    /// </summary>
    public interface IDiskgroupDataProvider
    {
        /// <summary>
        /// Returns the raw stream for one document page from its disk group.
        /// </summary>
        Stream GetDiskgroupData(DocumentPage page);
    }
}
