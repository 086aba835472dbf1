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
