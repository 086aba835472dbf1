/*
 * Loads every server row from oaserver as an OaServerList, ordered by OASERVERNUM, through a data
 * operation from the base class on the data source string given to the constructor.
 */
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.Data.Legacy;
using FenteLor;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.PlatterManagement.DataAccess
{
    [ExcludeFromCodeCoverage]
    public class OaServerDataAccess : DataAccessBase, IOAServerDataAccess
    {
        public OaServerDataAccess(string datasource)
            : base(datasource)
        { }

        public OaServerList GetServers()
        {
            OrderClause order = new OrderClause();
            order.Add(oaserver.Columns.OASERVERNUM);

            // The first argument is null, and only the order clause shapes the result.
            return this.NewDataOperation().SelectList<OaServerList>(null, order);
        }
    }
}
