using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <preliminary>This component is preliminary, and is subject to change. </preliminary>
    public class SpecialtyList : DataObjectList<Specialty>
    {
        /// <summary>
        /// A list of Specialty objects that the specialty loader fills for one data source.
        /// </summary>
        public SpecialtyList()
        { }

    }
}
