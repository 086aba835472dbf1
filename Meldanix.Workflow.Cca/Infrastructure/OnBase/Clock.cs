/*
 * Reports the current time as the database server sees it, opening a new DatabaseContext on the
 * stored data source for each call.
 */
using System;
using Meldanix.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca.Infrastructure.OnBase
{
    internal class Clock: IClock
    {
        private readonly string _dataSourceName;

        public Clock(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public DateTimeOffset GetDateTime() =>
            new DatabaseContext(_dataSourceName).GetDatabaseDateTimeOffset();
    }
}
