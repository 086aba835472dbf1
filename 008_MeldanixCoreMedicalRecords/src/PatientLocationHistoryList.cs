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
