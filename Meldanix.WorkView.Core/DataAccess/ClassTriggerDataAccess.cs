/*
 * Loads all rows of rmclasstrigger from a named data source in ascending SEQUENCEID order and
 * wraps each in a ClassTrigger. The reusable query is prepared in the constructor, and the
 * injected data object helper is handed to every trigger together with the data source name.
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
    internal class ClassTriggerDataAccess : DataAccessBase, IClassTriggerDataAccess
    {
        private readonly IDataObjectHelper _dataObjectHelper;
        private IQuery _getAllClassTriggersQuery;

        public ClassTriggerDataAccess(
            IDataObjectHelper dataObjectHelper
        ) : base()
        {
            _getAllClassTriggersQuery = Select
                .Columns(rmclasstrigger.Columns.All)
                .From<rmclasstrigger>()
                .OrderAscendingBy.Column(rmclasstrigger.Columns.SEQUENCEID)
                .EndQuery;
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
            _dataObjectHelper = dataObjectHelper;
        }

        public ICoreObjectList<IClassTrigger> GetClassTriggers(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            var triggersData = new CoreObjectList<IClassTrigger>();
            // Each call opens a new database context for the given source; the list follows
            // SEQUENCEID order, and an empty table gives an empty list.
            var queryResults = GetNewDatabaseContext(dataSourceName).Execute(_getAllClassTriggersQuery);
            foreach (var aggObj in queryResults)
            {
                ClassTrigger triggerData = new ClassTrigger(dataSourceName, aggObj.GetDataObject<rmclasstrigger>(), _dataObjectHelper);
                triggersData.Add(triggerData);
            }
            return triggersData;
        }
    }
}
