using System;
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
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Assignment of a user to a Medical Unit.
    /// </summary>
    public class MedicalUnitXUser : CoreDataObjectContainerSessionBased<medunitxuser>
    {
        /// <summary>
        /// Read-only view of one user-to-unit assignment row.
        /// </summary>
        public MedicalUnitXUser() :
            base() { }
        /// <summary>
        /// Return the User's ID.
        /// </summary>
        public long UserID
        {
            // Both IDs come straight from the row, and no setters are exposed.
            get { return dataObject.usernum; }
        }

        /// <summary>
        /// Returns the Unit's ID.
        /// </summary>
        public long UnitID
        {
            get { return dataObject.unitnum; }
        }
    }

    public class MedicalUnitXUserList : DataObjectList<MedicalUnitXUser>
    {
        public MedicalUnitXUserList() :
            base() { }
    }
}
