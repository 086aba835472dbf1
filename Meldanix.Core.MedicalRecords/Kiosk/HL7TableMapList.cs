/*
 * Typed collection of HL7TableMap items that HL7TableMapDataAccess.GetTranslationTable fills
 * through SelectList for one table number. It adds no members to DataObjectList.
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

namespace Meldanix.Core.MedicalRecords.Kiosk
{
        // Define collection class to encapsulate a list of HL7TableMap objects

    public class HL7TableMapList : DataObjectList<HL7TableMap>
    {
        #region Constructors

        public HL7TableMapList()
        {
        }
        #endregion 

    }
}
