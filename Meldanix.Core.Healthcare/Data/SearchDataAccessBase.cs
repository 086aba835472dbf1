/*
 * Shares the data source setup of DataAccessBase and adds no members of its own.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare.Data
{
    public class SearchDataAccessBase : DataAccessBase
    {
        protected SearchDataAccessBase(string dataSourceName) : base(dataSourceName)
        {
        }
    }
}
