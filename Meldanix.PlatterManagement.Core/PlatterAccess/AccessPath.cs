/*
 * Abstract base for a resolved path to a file on a platter. It keeps the path string, the platter
 * access that produced it and the file's info, while subclasses report what kind of path it is and
 * build URLs for page ranges.
 */
using Meldanix.PlatterManagement.Core.StorageImpl;
using System;
using System.IO;

namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
    internal abstract class AccessPath
    {
        internal AccessPath(IDGPlatterAccess platterAccess, string filePath, DGFileInfo fileInfo)
        {
            _filePath = filePath;
            _platterAccess = platterAccess;
            FileInfo = fileInfo;
        }

        internal DGFileInfo FileInfo { get; private set; }

        internal abstract bool IsDDS();
        internal abstract bool IsNonUNC();
        internal abstract bool IsFullFile();

        public abstract PMUrl CreateUrl(IPMSessionContext context, DGPageInfo page, long offset, long length, long physicalplatternum);
        
        // PRIVATE
        protected IDGPlatterAccess _platterAccess;
        protected String _filePath;

        // IMPLICIT OPERATORS
        public static implicit operator string(AccessPath ap)
        {
            // Converting to string yields the stored path exactly as it was passed in.
            return ap._filePath;
        }
    }
}
