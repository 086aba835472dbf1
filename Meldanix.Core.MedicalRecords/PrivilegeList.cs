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
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// A list of Privilege objects.
    /// </summary>
    public class PrivilegeList : DataObjectList<Privilege>
    {
        /// <summary>
        /// Initializes a new instance of the PrivilegeList class.
        /// </summary>
        public PrivilegeList()
        {
        }
    }
}
