using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using System.Collections.Generic;
using System.Linq;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The list one gets back when you think you going to get back a list of PatientLocationHistory objects.  These
    /// objects are never persisted to the db, but are compiled from the chartcolhist table.  This is reason for 
    /// the implementation
    /// </summary>
    public class PatientLocationHistoryList : List<PatientLocationHistory>
    {
    }
}
