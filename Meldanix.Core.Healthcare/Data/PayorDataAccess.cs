/*
 * Returns every medpayor row as a PayorList sorted ascending by MEDPAYORDESC. The query has no
 * filter, so each call reads all payors in the data source.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
    internal class PayorDataAccess : DataAccessBase
    {
        private static IQuery _getPayors =
            Select.From<medpayor>().OrderAscendingBy.Column(medpayor.Columns.MEDPAYORDESC).EndQuery;

        public PayorDataAccess(string datasourceName)
            : base(datasourceName) { }

        internal PayorList GetPayors()
        {
            return _getPayors.ExecuteListAs<PayorList>(NewDataOperation());
        }
    }
}
