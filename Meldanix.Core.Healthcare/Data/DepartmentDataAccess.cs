/*
 * Loads every department except the one whose DPTNUM is the constant 1, sorted by DPTNAME
 * ascending, through a single static query built once for the class.
 */
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
    internal class DepartmentDataAccess : DataAccessBase
    {
        public DepartmentDataAccess(string dataSourceName)
            : base(dataSourceName) { }

        public DepartmentList GetDepartments()
        {
            return _getDepartments.ExecuteListAs<DepartmentList>(NewDataOperation());
        }

        /// <summary>
        /// The exclusion is a constant in the SQL, so callers pass no parameters.
        /// </summary>
        private static IQuery _getDepartments = Select
            .From<meddepartment>()
            .Where.Column(meddepartment.Columns.DPTNUM)
            .NotEquals.ConstantValue(1L)
            .OrderAscendingBy.Column(meddepartment.Columns.DPTNAME)
            .EndQuery;
    }
}
