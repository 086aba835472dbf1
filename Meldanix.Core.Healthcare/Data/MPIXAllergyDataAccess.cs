/*
 * Reads the allergy rows for one patient index ID. A static query matches mpixallergy rows on
 * MPINUM, and GetAllergies runs it on a new data operation with the given ID as its only value.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
    internal class MPIXAllergyDataAccess : DataAccessBase
    {
        internal MPIXAllergyDataAccess(string datasourceName)
            : base(datasourceName) { }

        internal MPIXAllergyList GetAllergies(long mpiID)
        {
            return _getMPIXAllergies.ExecuteListAs<MPIXAllergyList>(NewDataOperation(), mpiID);
        }

        private static IQuery _getMPIXAllergies = Select.From<mpixallergy>().Where
            .Column(mpixallergy.Columns.MPINUM).Equals.Value.EndQuery;
    }
}
