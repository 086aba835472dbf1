using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors.IncompleteDeleteQueue
{
    ///<summary>Implementation of IIncompleteDeleteFileProcessor</summary>
    internal class IncompleteDeleteFileProcessor : IIncompleteDeleteFileProcessor
    {
        ///<summary>The session context to use when processing our file.</summary>
        private IPMSessionContext _context;
        
        ///<summary>The Platter Access object to use when dealing with the platter that file is on.</summary>
        private IMountedPlatterAccess _platterAccess;

        ///<summary>Data access for the incomplete delete queue.</summary>
        private IIncompleteDeleteDataAccess _dataAccess;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">The session context to use when processing our file.</param>
        /// <param name="platterAccess">The Platter Access object to use when dealing with the platter that file is on.</param>
        internal IncompleteDeleteFileProcessor(IPMSessionContext context, IMountedPlatterAccess platterAccess)
        {
            _context = context;
            _platterAccess = platterAccess;
            _dataAccess = context.Factory.GetIncompleteDeleteDataAccess();
        }

        /** Take a row from IncompleteDelete and process it. Returns true if the row can be removed from the incomplete delete queue.
         * 
         *  Parameters:
                * file - Data object containing info about the file to process
        */
        /// <inheritdoc />
        public bool ProcessFile(IncompleteDelete file)
        {
            // 2. Try process it
            bool result = false;
            // For these platter types the queue entry is treated as done without touching the
            // platter, so it is removed from the queue right away.
            if (_platterAccess.Platter.Is3rdPartyECM || _platterAccess.Platter.IsFileNet)
            {
                result = true;
                // 3rd party platter - we no longer submit anything to the ECM VDK here
                // since the 3rd party has already received a delete request
            }
            else
            {
                result = PurgeIncompleteDeleteQueueItem(file);
            }

            // 3. Remove from queue
            return result && _dataAccess.RemoveIncompleteDeleteEntry(file);
        }

        /// <summary>
        /// Actually delete a file in the incomplete delete queue
        /// </summary>
        /// <param name="file">Metadata about incomplete delete queue.</param>
        /// <returns>true if successfully removed file</returns>
        private bool PurgeIncompleteDeleteQueueItem(IncompleteDelete file)
        {
            // An entry without a path returns false, so it is never removed from the queue.
            if (Meldanix.StringUtils.IsNullOrEmpty(file.FilePath)) 
            {
                return false;
            }

            DGFileInfo fileInfo = new DGFileInfo(new DGFileID(file.DiskGroupNum, file.LogicalPlatterNum, file.FilePath), file.Offset, file.FileSize, 0, 0);

            // ScrubMethod = 0 (FILE_SCRUB_NONE), 1 (FILE_SCRUB_OVERWRITE); DeleteMethod = 0 (FILE_DELETE_NATIVE, removes locators), 2 (FILE_DELETE_OVERWRITE, removes locator and bytes)
            // Given the above, we must behave the following way (from 5.1.3p3 PMServiceImpl.PurgeIncompleteDeleteQueueItem(..)):
            bool overwriteFile = (file.ScrubMethod == FileScrubMethod.FILE_SCRUB_OVERWRITE || file.DeleteMethod == FileDeleteMethod.FILE_DELETE_OVERWRITE);
            // The locator is kept unless the entry is a scrub-overwrite combined with a native
            // delete; the call below passes !deleteLocator.
            bool deleteLocator = (file.ScrubMethod == FileScrubMethod.FILE_SCRUB_OVERWRITE && file.DeleteMethod == FileDeleteMethod.FILE_DELETE_NATIVE);
            // When there is no scrub and the delete is native, nothing is deleted here.
            bool performDelete = (file.ScrubMethod != FileScrubMethod.FILE_SCRUB_NONE || file.DeleteMethod != FileDeleteMethod.FILE_DELETE_NATIVE);

            bool result = false;
            if (performDelete)
            {
                result = _context.Factory.GetDelete().DeleteDGFileFromPlatterNoMount(fileInfo, _platterAccess, !deleteLocator, overwriteFile, true);
            }
            else
            {
                _context.Logger.FileTab.SetData(file.FilePath, file.DiskGroupNum, file.LogicalPlatterNum, file.PhysicalPlatterNum);
                _context.Logger.FileTab.Write("Invalid FileDeleteMethod");
                // This path is still reported as success, so the entry is taken off the queue
                // rather than retried forever.
                result = true;
            }
            return result;
        }
    }
}
