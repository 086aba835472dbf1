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

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// This is a list of PatientLocationHistoryChange objects, the container for an chartcolhist object.  This is 
    /// specifically used for that purpose, as the changes are returned in rows that need to be compiled.
    /// </summary>
    public class PatientLocationHistoryChangeList : DataObjectList<PatientLocationHistoryChange>
    {
        public PatientLocationHistoryChangeList()
        { }
    }
}
