/*
 * Writes FHIR event log entries to the named data source by inserting each entry's underlying row
 * through its own database context.
 */
using Meldanix.Data;

namespace Meldanix.Core.FHIR.Data
{
    internal sealed class FHIREventLogDataAccess
    {
        private readonly DatabaseContext _dbContext;

        public FHIREventLogDataAccess(string dataSourceName)
        {
            _dbContext = new DatabaseContext(dataSourceName);
        }

        public void Insert(FHIREventLog eventLog)
        {
            _dbContext.Insert(eventLog.DataObject);
        }
    }
}
