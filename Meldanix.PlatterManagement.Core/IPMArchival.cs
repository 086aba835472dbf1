using System.IO;
using System.Text;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Part of the platter management archival methodology.
    /// This interface is for extensions / additions made to the base classes.
    /// </summary>
    internal interface IPMArchival : IArchival
    {
        /// <summary>
        /// Copies the stream into the given diskgroup and returns where it was stored;
        /// explicitEncoding lets a caller override the text encoding of the file type.
        /// </summary>
        StorageRef CopyStreamToDiskgroup(long diskgroupId, Stream stream, string extension, IFileType fileType, Encoding explicitEncoding);
    }
}
