using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <remarks>
    /// This class is not intended for client consumption. Subject to change without notice.
    /// </remarks>
    [Serializable]
    public class BookmarkList : DataObjectList<Bookmark>
    {
        /// <summary>
        /// Needed for the serialization of bookmark lists.
        /// </summary>
        public BookmarkList()
        {
        }
    }
}
