using Meldanix.Common;

namespace Meldanix.Core
{
    /// <summary>
    /// Contains the detail required to perform the search.
    /// </summary>
    public class RimLogHistorySearchDetail
    {
        private Folder _searchFolder;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="folder">A reference to a RimLog folder object</param>
        public RimLogHistorySearchDetail(Folder folder)
        {
            // A null folder is rejected here, so the Folder property never returns null.
            Guard.VerifyArgumentNotNull(folder, "RimLogFolder");
            _searchFolder = folder;
        }

        /// <summary>
        /// Internal so only the search code in this assembly reads the folder.
        /// </summary>
        internal Folder Folder
        {
            get
            {
                return _searchFolder;
            }
        }
    }
}
