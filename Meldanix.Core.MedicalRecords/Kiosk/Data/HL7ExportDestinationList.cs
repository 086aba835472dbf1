/*
 * Holds the HL7 export destinations that HL7ExportDestinationDataAccess.GetMessageTemplates
 * selects, which are only rows numbered above zero.
 */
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
#region Using directives

using Meldanix.Data.Legacy;

#endregion

namespace Meldanix.Core.MedicalRecords.Kiosk.Data
{
    /// <summary>
    /// Adds no members of its own; all list behaviour comes from DataObjectList.
    /// </summary>
    public class HL7ExportDestinationList : DataObjectList<HL7ExportDestination>
    {
        #region Constructors

        /// <summary>
        /// Typed list for selecting HL7ExportDestination rows.
        /// </summary>
        public HL7ExportDestinationList()
        {
        }
        #endregion 

    }
}
