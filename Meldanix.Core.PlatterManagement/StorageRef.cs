using System.Text;

namespace Meldanix.Core.PlatterManagement
{
    /// <summary>
    /// Core view of where platter management stored a copied page: disk group, platter, relative
    /// path, length and text encoding, read from the platter management reference it wraps.
    /// </summary>
    public class StorageRef
    {
        private readonly Meldanix.PlatterManagement.StorageRef _storageRef;

        internal StorageRef(Meldanix.PlatterManagement.StorageRef storageRef)
        {
            _storageRef = storageRef;
        }

        public long DiskgroupId
        {
            get { return _storageRef.DiskgroupId; }
        }

        public long LogicalPlatterId
        {
            get { return _storageRef.LogicalPlatterId; }
        }

        public string RelativePath
        {
            get { return _storageRef.RelativePath; }
        }

        public long Length
        {
            get { return _storageRef.Length; }
        }

        public Encoding TextEncoding
        {
            get { return _storageRef.TextEncoding; }
        }

        /// <summary>
        /// The same stored page read with another text encoding; this reference is not changed.
        /// </summary>
        public StorageRef WithEncoding(Encoding textEncoding)
        {
            return new StorageRef(_storageRef.WithEncoding(textEncoding));
        }
    }
}
