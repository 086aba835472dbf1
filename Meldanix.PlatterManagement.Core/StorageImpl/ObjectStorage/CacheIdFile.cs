/*
 * Holds an install ID string paired with a UTC creation time.
 */
using System;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
    public class CacheIdFile
    {
        public string InstallID { get; set; }
        public DateTime CreationUTC { get; set; }
    }
}
