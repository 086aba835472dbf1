/*
 * Puts the static OnBaseDatabase provider lookup behind an instance interface; GetDatabaseProvider
 * forwards the data source name and returns whatever the static call yields.
 */
using Meldanix.Data;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Data;

namespace Meldanix.Core.Workview.CoreAbstractions.Meldanix.Data
{
    public class CoreAbsOnBaseDatabase : ICoreAbsOnBaseDatabase
    {
        public DatabaseProvider GetDatabaseProvider( string dataSourceName )
        {
            return global::Meldanix.Data.Database.OnBaseDatabase.GetDatabaseProvider( dataSourceName );

        }
    }
}
