/*
 * Declares one lookup that maps a data source name to its DatabaseProvider.
 */
using Meldanix.Data;

namespace Meldanix.WorkView.CoreAbstractions.Meldanix.Data
{
    public interface ICoreAbsOnBaseDatabase
    {
        DatabaseProvider GetDatabaseProvider(string dataSourceName);
    }
}
