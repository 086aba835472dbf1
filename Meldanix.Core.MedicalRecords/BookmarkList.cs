using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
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
