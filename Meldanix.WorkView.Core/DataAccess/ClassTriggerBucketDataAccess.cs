/*
 * Loads all rows of rmclasstrigbucket from a named data source, ordered by SEQUENCEID, and wraps
 * each in a ClassTriggerBucket built from the row alone. The query is prepared once per instance
 * in the constructor, and each call to GetClassTriggerBuckets runs it on a new database context.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Logging;
using FenteLor;
using Meldanix.WorkView.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    internal class ClassTriggerBucketDataAccess : DataAccessBase, IClassTriggerBucketDataAccess
    {
        private IQuery _getAllClassTriggers;
        public ClassTriggerBucketDataAccess() : base()
        {
            _getAllClassTriggers = Select
                .Columns(rmclasstrigbucket.Columns.All)
                .From<rmclasstrigbucket>()
                .OrderAscendingBy.Column(rmclasstrigbucket.Columns.SEQUENCEID)
                .EndQuery;
        }

        public ICoreObjectList<IClassTriggerBucket> GetClassTriggerBuckets(string dataSourceName)
        {
            // A null, empty or whitespace name is rejected before any query runs; an empty table
            // gives an empty list.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            var triggersData = new CoreObjectList<IClassTriggerBucket>();
            foreach (var aggObj in GetNewDatabaseContext(dataSourceName).Execute(_getAllClassTriggers))
            {
                ClassTriggerBucket triggerData = new ClassTriggerBucket(aggObj.GetDataObject<rmclasstrigbucket>());
                triggersData.Add(triggerData);
            }
            return triggersData;
        }
    }
}
