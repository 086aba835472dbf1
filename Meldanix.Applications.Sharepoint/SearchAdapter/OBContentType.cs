using System.Linq;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    /// Mimics the OBLib ContentType enumeration for the k#.type values.
    /// </summary>
    public enum OBContentType : int
    {
        /// <summary>
        /// A container that originated from the ondemand Containers table (meta data)
        /// </summary>
        VirtualContainer = 1,
        /// <summary>
        /// A container that originated from the file system (documents).
        /// </summary>
        Document = 10,
        
        /// <summary>
        /// The numbers follow the k#.type values, so they must not change.
        /// </summary>
        DocumentType =11,

        DocumentTypeGroup =12,
    }
}
