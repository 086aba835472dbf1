/*
 * Loads the column configuration rows whose MEDPOPCOLENABLED flag equals 1 into a
 * ColumnConfigurationList, using one static query built once and run through a new data operation
 * on every call.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor; // Required for the query strings.

using static Meldanix.Data.StaticQuery.Select;




namespace Meldanix.Core.Healthcare.Data
{
        internal class ColumnConfigurationDataAccess : DataAccessBase
    {
        private static IQuery _getColumnConfiguration =
                From<medpopcolconfig>().Where
                   .Column(medpopcolconfig.Columns.MEDPOPCOLENABLED).Equals.ConstantValue(1L)
                    .EndQuery;


        public ColumnConfigurationDataAccess(string dataSourceName)
            : base(dataSourceName) { }

        public ColumnConfigurationList GetColumnConfiguration()
        {
            return _getColumnConfiguration.ExecuteListAs<ColumnConfigurationList>(NewDataOperation());
        }
    }
}
