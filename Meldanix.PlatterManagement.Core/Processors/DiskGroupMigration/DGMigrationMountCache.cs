using System;
using System.Collections.Concurrent;
using System.IO;

namespace Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration
{
    /// <summary>
    /// Caches one mounted platter per volume so repeated reads from the same volume do not remount.
    /// </summary>
    internal class DGMigrationMountCache : IDGMigrationMountCache
    {
        private IPMSessionContext                           _context;
        private IPMMounting                                 _mounting;
        private ConcurrentDictionary<DGVolumeID, IMountedPlatterAccess>  _mountedPlatters;

        public DGMigrationMountCache( IPMSessionContext context )
        {
            _context                            = context;
            _mounting                           = _context.Factory.GetMounting();
            _mountedPlatters                    = new ConcurrentDictionary<DGVolumeID, IMountedPlatterAccess>();
        }

        /// <summary>
        /// Returns access to a full file.
        /// </summary>
        /// <remarks>
        /// This manages Mounting a MountedPlatterAccess and releasing it when done.
        /// This method will also cache Mounted PlatterAccesses if not already cached.
        /// </remarks>
        /// <param name="pageInfo">A page from the desired document</param>
        /// <returns>A full file stream to the file containing the desired document.</returns>
        public Stream GetFullFileStream( DGPageInfo pageInfo )
        {
            return GetStream( pageInfo, GetFullFileStreamFromMountedPlatter, ignoreCache:false );
        }

        /// <summary>
        /// Returns access to a document via a stream.
        /// </summary>
        /// <remarks>
        /// This manages Mounting a MountedPlatterAccess and releasing it when done.
        /// This method will also cache Mounted PlatterAccesses if not already cached.
        /// </remarks>
        /// <param name="pageInfo">A page from the desired document</param>
        /// <returns>A doc stream to the desired document.</returns>
        public Stream GetDocStream( DGPageInfo pageInfo )
        {
            return GetStream( pageInfo, GetDocStreamFromMountedPlatter, ignoreCache:false );
        }

        private Stream GetStream( DGPageInfo pageInfo, Func<IMountedPlatterAccess, DGPageInfo, Stream> getStreamFromMountedPlatterCallback, bool ignoreCache )
        {
            DGVolumeID               volumeID        = pageInfo.GetVolumeID();
            (IMountedPlatterAccess platterAccess, bool fromCache) = GetMountedPlatterForFile( pageInfo, volumeID, ignoreCache );
            try
            {
                // The platter is cached only after a stream opens from it, so a mount that cannot
                // serve files is never stored.
                Stream      stream          = getStreamFromMountedPlatterCallback.Invoke( platterAccess, pageInfo );
                if ( !fromCache )
                {
                    // TryAdd keeps the first entry if another thread cached this volume meanwhile;
                    // the newly mounted access is then used but not kept.
                    _mountedPlatters.TryAdd( volumeID, platterAccess );
                }
                return stream;
            }
            // If we're using a cached mounted platter, the volume may have been removed since we last used it.  
            // Ignore the cache this time and remount to check
            catch ( Exception ) when ( fromCache )
            {
                _ = _mountedPlatters.TryRemove( volumeID, out _ );
                return GetStream( pageInfo, getStreamFromMountedPlatterCallback, ignoreCache: true );
            }
        }

        /// <summary>
        /// Gets a mounted plater for a file.  If we have a cached mounted platter, uses that one instead of mounting the file to a new platter.
        /// </summary>
        /// <param name="pageInfo">The file to retrieve a platter for</param>
        /// <param name="volumeID">The volume ID of the DG containing the file</param>
        /// <param name="ignoreCache">If false, uses a cached mounted platter if it exists.  Otherwise, always mounts a new platter</param>
        /// <returns>Mounted platter access for the file</returns>
        /// <exception cref="PlatterManagementException">Occurs if the mounted platter could not be accessed</exception>
        private (IMountedPlatterAccess, bool) GetMountedPlatterForFile( DGPageInfo pageInfo, DGVolumeID volumeID, bool ignoreCache )
        {
            bool    fromCache           = false;
            IMountedPlatterAccess?  platterAccess       = null;
            if ( ignoreCache || !_mountedPlatters.TryGetValue( volumeID, out platterAccess ) )
            {
                platterAccess           = _mounting.MountAnyPlatterForFile( pageInfo );
            }
            else
            {
                fromCache               = true;
            }

            // This null check covers both a failed mount and a null cached entry.
            if ( platterAccess == null )
            {
                throw new PlatterManagementException("Document file not found on disk group volume " + pageInfo.FileID.ToLogString() );
            }

            return (platterAccess, fromCache);
        }

        /// <summary>
        /// Returns full file stream to file from a mounted platter
        /// </summary>
        /// <param name="platterAccess">The mounted platter</param>
        /// <param name="pageInfo">The desired file</param>
        /// <returns>Stream to full file containing desired document</returns>
        private Stream GetFullFileStreamFromMountedPlatter( IMountedPlatterAccess platterAccess, DGPageInfo pageInfo )
        {
            // Offset 0 with size -1 requests the whole file; the doc stream below uses the page's
            // own offset and size.
            return platterAccess.FormatPath( _context, pageInfo ).CreateUrl( _context, pageInfo, 0, -1, platterAccess.PlatterNum ).GetFullFileStream();
        }

        /// <summary>
        /// Returns doc stream to document from a mounted platter
        /// </summary>
        /// <param name="platterAccess">The mounted platter</param>
        /// <param name="pageInfo">The desired document</param>
        /// <returns>Stream to desired document</returns>
        private Stream GetDocStreamFromMountedPlatter( IMountedPlatterAccess platterAccess, DGPageInfo pageInfo )
        {
            return platterAccess.FormatPath( _context, pageInfo ).CreateUrl( _context, pageInfo, pageInfo.Offset, pageInfo.Size, platterAccess.PlatterNum ).GetDocStream();
        }

    }
}
